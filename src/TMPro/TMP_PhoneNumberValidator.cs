/*
 * Formats typed digits into a (###) ###-#### mask: non-digits are rejected by returning the null
 * char, and each digit is placed by the length of the text so far, adding the brackets, space and
 * dash where the mask needs them.
 */
using UnityEngine;


namespace TMPro
{
    [System.Serializable]
    public class TMP_PhoneNumberValidator : TMP_InputValidator
    {

        // Custom text input validation function.
        public override char Validate(ref string text, ref int pos, char ch)
        {
            Debug.Log("Trying to validate...");
            if (ch < '0' || ch > '9')
                return (char)0;

            int len = text.Length;

            // Every case sets pos even when it appends nothing, so only the last pass, i == len,
            // decides the appended text and the caret; for lengths 0 to 13 pos ends at the new
            // text length.
            for (int i = 0; i < len + 1; i++)
            {
                switch (i)
                {
                    case 0: // pos 0  ( -> (###) ###-####
                        if (i == len) text = "(" + ch; pos = 2; break;

                    case 1: // pos 1  (# -> (###) ###-####
                        if (i == len) text += ch; pos = 2; break;

                    case 2: // pos 2  (##  -> (###) ###-####
                        if (i == len) text += ch; pos = 3; break;

                    case 3: // pos 3  (###  -> (###) ###-####
                        // E.g. "(12" plus '3' becomes "(123) " with pos 6; char plus string
                        // concatenates as text here.
                        if (i == len) text += ch + ") "; pos = 6; break;

                    case 4: // pos 4  (###) -> (###) ###-####
                        // Lengths 4 and 5 cover text missing the closing bracket or space, e.g.
                        // "(123" plus '4' gives "(123) 4".
                        if (i == len) text += ") " + ch; pos = 7; break;

                    case 5: // pos 5  (###) # -> (###) ###-####
                        if (i == len) text += " " + ch; pos = 7; break;

                    case 6: // pos 6  (###) ## -> (###) ###-####
                        if (i == len) text += ch; pos = 7; break;

                    case 7: // pos 7  (###) ### -> (###) ###-####
                        if (i == len) text += ch; pos = 8; break;

                    case 8: // pos 8  (###) ###- -> (###) ###-####
                        if (i == len) text += ch + "-"; pos = 10; break;

                    case 9: // pos 9  (###) ###-# -> (###) ###-####
                        if (i == len) text += "-" + ch;  pos = 11; break;

                    case 10: // pos 10 (###) ###-## -> (###) ###-####
                        if (i == len) text += ch; pos = 11; break;
                    case 11: // pos 11 (###) ###-### -> (###) ###-####
                        if (i == len) text += ch; pos = 12; break;

                    case 12: // pos 12 (###) ###-#### -> (###) ###-####
                        if (i == len) text += ch; pos = 13; break;

                    case 13: // pos 13 (###) ###-#####
                        if (i == len) text += ch; pos = 14; break;
                }
            }
            // With 14 or more characters no case matches the last index, so text is unchanged, pos
            // stays 14 and ch is still returned.
            return ch;
        }
    }
}
