using System.Collections.Specialized;
using System.Text;
using UnityEngine;

public static class QueryUtility
{
    /// <summary>
    /// Adds each key=value pair to result after unescaping both parts. A pair with no '=' is added
    /// under a null name with the whole text as its value. An empty query adds nothing.
    /// </summary>
    public static void ParseQueryString(this string query, Encoding encoding, NameValueCollection result)
    {
        if (query.Length == 0)
            return;
        
        int length = query.Length;
        int index = 0;
        bool first = true;

        while (index <= length)
        {
            int num1 = -1;
            int num2 = -1;
            // Only the first '=' of a pair separates name from value. num1 points just past it,
            // and num2 is the position of the '&' that ends the pair.
            for (int index1 = index; index1 < length; ++index1)
            {
                if (num1 == -1 && query[index1] == '=')
                {
                    num1 = index1 + 1;
                }
                else
                {
                    if (query[index1] == '&')
                    {
                        num2 = index1;
                        break;
                    }
                }
            }
            if (first)
            {
                first = false;
                // Skips a leading '?', but only for the first pair.
                if (query[index] == '?')
                    ++index;
            }
            string name;
            if (num1 == -1)
            {
                name = null;
                num1 = index;
            }
            else
                name = WWW.UnEscapeURL(query.Substring(index, (num1 - 1) - index), encoding);
            // With no '&' left, this pair runs to the end of the string and ends the loop.
            if (num2 < 0)
            {
                index = -1;
                num2 = query.Length;
            }
            else
            {
                index = num2 + 1;
            }
            string str = WWW.UnEscapeURL(query.Substring(num1, num2 - num1), encoding);
            result.Add(name, str);
            if (index == -1)
                break;
        }
    }
}
