/*
 * One grid cell's kind; a new cell is LOCKED, the zero value.
 */
using System;

[Serializable]
public class SimpleNode
{
    public enum NodeType { LOCKED, PATH, GROUND, WATER }

    public NodeType type;
}
