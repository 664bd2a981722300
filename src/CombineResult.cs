/*
 * Holds a character, a depth and the character sequence from the root, and prints them as
 * "(word:deep=chars)", for example "(c:2=ab)".
 */
using System.Collections.Generic;

public class CombineResult
{
    public char word;
    public int deep;
    public List<char> fromRoot;
    public CombineResult(char word, int deep, List<char> fromRoot)
    {
        this.word = word;
        this.deep = deep;
        this.fromRoot = fromRoot;
    }
    public override string ToString()
    {
        return string.Format("({0}:{1}={2})", word, deep, string.Join("", fromRoot));
    }
}
