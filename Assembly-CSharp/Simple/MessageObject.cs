/*
 * Holds one console line as an ordered list of text pieces, each with its own color. The AddText
 * overloads append a piece and return the same object so calls can be chained, and enumeration
 * yields the pieces in insertion order for ConsoleGUI to draw.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Simple
{
    public class MessageObject : IEnumerable
    {
        private List<TextObject> m_message;
        public MessageObject()
        {
            m_message = new List<TextObject>();
        }

        public MessageObject AddText(ref TextObject obj)
        {
            m_message.Add(obj);
            return this;
        }

        public MessageObject AddText(string text, Color color)
        {
            TextObject textObject = new TextObject(text, color);
            return AddText (ref textObject);
        }
        /// <summary>
        /// Pieces added without a color are white.
        /// </summary>
        public MessageObject AddText(string text)
        {
            return AddText(text, Color.white);
        }

        public IEnumerator GetEnumerator()
        {
            if (m_message.Count > 0)
            {
                foreach (var obj in m_message)
                {
                    yield return obj;
                }
            }

            // An empty message still yields one empty piece, so DisplayOutput draws a label and
            // the line keeps its row.
            if (m_message.Count < 1)
            {
                yield return new TextObject(string.Empty);
            }

            yield break;
        }
    }
}
