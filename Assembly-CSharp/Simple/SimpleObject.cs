/*
 * Parses a space-separated argument string into a singly linked chain of typed tokens. Each
 * constructor call classifies only the first token as int, float or string. It then recursively
 * builds the rest of the chain from the remaining text, which next returns. A leading
 * double-quoted span counts as one token, so it may contain spaces.
 */
using System;
using UnityEngine;

namespace Simple
{
    /// <summary>
    /// NOTYPE marks a token that could not be classified, such as an empty one.
    /// </summary>
    public enum DataType
    {
        FLOAT,
        INT,
        STRING,
        NOTYPE
    }

    public class SimpleObject
    {        
        private SimpleObject mNext;
        private DataType mType;
        private int m_IData;
        private float m_FData;
        private string m_SData;
        public SimpleObject(string args)
        {
            mNext = null;
            mType = DataType.NOTYPE;
            m_FData = 0.0f;
            m_IData = 0;
            m_SData = string.Empty;

            // An empty input leaves every field at its default: NOTYPE and no next.
            if (!string.Empty.Equals(args))
            {
                // A quote with no closing quote after it is an ordinary character.
                bool hasQuotes = args.Substring(0, 1).Equals("\"") && args.IndexOf("\"", 1) > 0;
                string firstString = string.Empty;
                if (hasQuotes)
                {                    
                    // secondQuote is counted from index 1, so the closing quote sits at
                    // secondQuote + 1; for "\"a b\" 5" it is 3, giving firstString "a b" and args
                    // " 5".
                    int secondQuote = args.Substring(1, args.Length - 1).IndexOf("\"");
                    firstString = args.Substring(1, secondQuote);
                    args = args.Substring(secondQuote + 2, args.Length - (secondQuote + 2));
                }                
                string[] argList = args.Split(' ');
                if (argList.Length > 1)
                {
                    string otherStrings = string.Empty;
                    // With quotes the first token is already cut from args, so rejoining starts at
                    // index 0; otherwise argList[0] is the first token and is skipped.
                    for (int i = hasQuotes?0:1; i < argList.Length; i++)
                    {
                        if (i > (hasQuotes?0:1))
                        {
                            otherStrings += " ";
                        }
                        otherStrings += argList[i];
                    }
                    mNext = new SimpleObject(otherStrings);
                }
                
                string firstPart = hasQuotes?firstString:argList[0];

                // Types are tried in the order int, float, string, and each later test runs only
                // while the type is still NOTYPE.
                if (hasNoType())
                {
                    int i = 0;
                    int.TryParse(firstPart, out i);
                    // TryParse also yields 0 on failure, so 0 counts as an int only when the text
                    // is literally "0"; "abc" gives 0 and falls through.
                    if ((firstPart.Equals("0") && i == 0) || (i != 0))
                    {
                        m_IData = i;
                        mType = DataType.INT;
                    }
                }
                if (hasNoType())
                {
                    try
                    {                        
                        // float.Parse throws on text it cannot read, and the empty catch lets the
                        // token fall through to the string test.
                        float f = float.Parse(firstPart);
                        m_FData = f;                        
                        mType = DataType.FLOAT;
                    }
                    catch (Exception)
                    {
                    }
                }

                if (hasNoType())
                {
                    if (!firstPart.Equals(string.Empty))
                    {
                        m_SData = firstPart;
                        mType = DataType.STRING;
                    }
                    else
                    {
                        mType = DataType.NOTYPE;
                    }
                }                
            }            
        }

        /// <summary>
        /// Null for the last token in the chain.
        /// </summary>
        public SimpleObject next
        {
            get
            {
                return mNext;
            }
        }

        /// <summary>
        /// Only the accessor matching the token's type holds parsed data; the others keep their
        /// defaults of 0, 0 or empty.
        /// </summary>
        public int iData
        {
            get
            {
                return m_IData;
            }
        }

        public float fData
        {
            get
            {
                return m_FData;
            }
        }

        public string sData
        {
            get
            {
                return m_SData;
            }
        }

        public bool hasNoType()
        {
            return mType == DataType.NOTYPE;
        }

        public bool isInt()
        {
            return mType == DataType.INT;
        }

        public bool isFloat()
        {
            return mType == DataType.FLOAT;
        }

        public bool isString()
        {
            return mType == DataType.STRING;
        }
    }
}
