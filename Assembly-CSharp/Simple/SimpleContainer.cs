using System.Collections.Generic;

namespace Simple
{
    /// <summary>
    /// A typed command line: the command is its first word, and the rest is parsed into a chain of
    /// SimpleObjects, of which only the nodes that hold a value are kept.
    /// </summary>
    public class SimpleContainer
    {
        private string m_command;
        private List<SimpleObject> m_args = new List<SimpleObject>();

        public SimpleContainer(string line)
        {
            line = line.TrimStart();
            int space = line.IndexOf(' ');
            m_command = space < 0 ? line : line.Substring(0, space);
            if (space < 0)
            {
                return;
            }
            // Doubled spaces make NOTYPE nodes, which are skipped.
            for (SimpleObject arg = new SimpleObject(line.Substring(space + 1)); arg != null; arg = arg.next)
            {
                if (!arg.hasNoType())
                {
                    m_args.Add(arg);
                }
            }
        }

        public string command
        {
            get
            {
                return m_command;
            }
        }

        public int size
        {
            get
            {
                return m_args.Count;
            }
        }

        public SimpleObject getAtIndex(int index)
        {
            return m_args[index];
        }
    }
}
