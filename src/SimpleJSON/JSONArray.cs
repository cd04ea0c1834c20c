/*
 * A JSON array: child nodes kept in order in a list. It prints as [a, b] (or one item per line
 * with a prefix) and serializes with the Array tag, the item count and then each item.
 */
using System.Collections.Generic;
using System.IO;

namespace SimpleJSON
{
    public class JSONArray : JSONNode
    {
        private List<JSONNode> m_List = new List<JSONNode>();

        /// <summary>
        /// An index outside 0..Count-1 reads as null, and a write to it is ignored.
        /// </summary>
        public override JSONNode this[int aIndex]
        {
            get
            {
                if (aIndex < 0 || aIndex >= m_List.Count)
                    return null;
                return m_List[aIndex];
            }
            set
            {
                if (aIndex < 0 || aIndex >= m_List.Count)
                    return;
                m_List[aIndex] = value;
            }
        }

        public override int Count
        {
            get { return m_List.Count; }
        }

        /// <summary>
        /// Appends aItem; the key is ignored.
        /// </summary>
        public override void Add(string aKey, JSONNode aItem)
        {
            m_List.Add(aItem);
        }

        public override IEnumerable<JSONNode> Childs
        {
            get
            {
                foreach (JSONNode N in m_List)
                    yield return N;
            }
        }

        public override string ToString()
        {
            string tmp = "[";
            for (int i = 0; i < m_List.Count; i++)
            {
                if (i > 0)
                    tmp += ", ";
                tmp += m_List[i].ToString();
            }
            tmp += "]";
            return tmp;
        }

        public override string ToString(string aPrefix)
        {
            string tmp = "[ ";
            for (int i = 0; i < m_List.Count; i++)
            {
                if (i > 0)
                    tmp += ", ";
                tmp += "\n" + aPrefix + "   ";
                tmp += m_List[i].ToString(aPrefix + "   ");
            }
            tmp += "\n" + aPrefix + "]";
            return tmp;
        }

        public override void Serialize(BinaryWriter aWriter)
        {
            aWriter.Write((byte)JSONBinaryTag.Array);
            aWriter.Write(m_List.Count);
            for (int i = 0; i < m_List.Count; i++)
                m_List[i].Serialize(aWriter);
        }
    }
}
