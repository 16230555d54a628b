/*
 * A static table of question text, keyed first by an int and then by a string, which starts empty.
 */
using System.Collections.Generic;

public static class StringData
{
    public static Dictionary<int, Dictionary<string, string>> QUESTION_TEXT = new Dictionary<int, Dictionary<string, string>>()
    {

    };
}
