/*
 * Parses a URL query string into pairs added to a NameValueCollection, with names and values
 * URL-unescaped in the given encoding. Each pass of the loop reads one pair up to the next '&',
 * and a leading '?' is skipped once, on the first pair.
 */
using System.Collections.Specialized;
using System.Text;
using UnityEngine;

public static class QueryUtility
{
    public static void ParseQueryString(this string query, Encoding encoding, NameValueCollection result)
    {
        // An empty string adds nothing, and any other string adds at least one pair.
        if (query.Length == 0)
            return;
        
        int length = query.Length;
        int index = 0;
        bool first = true;

        while (index <= length)
        {
            int valueStart = -1;
            int pairEnd = -1;
            // Only the first '=' of a pair separates name from value. valueStart points just past
            // it, and pairEnd is the position of the '&' that ends the pair.
            for (int position = index; position < length; ++position)
            {
                if (valueStart == -1 && query[position] == '=')
                {
                    valueStart = position + 1;
                }
                else
                {
                    if (query[position] == '&')
                    {
                        pairEnd = position;
                        break;
                    }
                }
            }
            if (first)
            {
                first = false;
                if (query[index] == '?')
                    ++index;
            }
            string name;
            // A pair with no '=' gets a null name and its whole text as the value, so "?a&b=2"
            // adds (null, "a") and then ("b", "2").
            if (valueStart == -1)
            {
                name = null;
                valueStart = index;
            }
            else
                name = WWW.UnEscapeURL(query.Substring(index, (valueStart - 1) - index), encoding);
            // With no closing '&', the value runs to the end of the string and index -1 ends the
            // loop after this Add. A trailing '&' therefore adds one more entry, (null, "").
            if (pairEnd < 0)
            {
                index = -1;
                pairEnd = query.Length;
            }
            else
            {
                index = pairEnd + 1;
            }
            string value = WWW.UnEscapeURL(query.Substring(valueStart, pairEnd - valueStart), encoding);
            result.Add(name, value);
            if (index == -1)
                break;
        }
    }
}
