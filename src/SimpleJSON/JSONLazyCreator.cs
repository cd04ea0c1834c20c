/*
 * What JSONClass returns for a missing key. It reads as empty, and the first node written through
 * it creates a JSONClass holding that node and puts it into the parent under the key, so
 * node["a"]["b"] = x creates "a" in node. Later writes through the same placeholder go into the
 * object it created.
 */
namespace SimpleJSON
{
    public class JSONLazyCreator : JSONNode
    {
        private JSONNode m_Node;
        private string m_Key;
        private JSONClass m_Created;

        public JSONLazyCreator(JSONNode aNode, string aKey)
        {
            m_Node = aNode;
            m_Key = aKey;
        }

        /// <summary>
        /// Creates the object in the parent on first use. The parent may be another placeholder,
        /// which creates its own object in turn.
        /// </summary>
        private JSONClass Created()
        {
            if (m_Created == null)
            {
                m_Created = new JSONClass();
                m_Node[m_Key] = m_Created;
            }
            return m_Created;
        }

        /// <summary>
        /// Reads give a placeholder one level deeper, so a write at any depth creates the whole
        /// path.
        /// </summary>
        public override JSONNode this[string aKey]
        {
            get
            {
                if (m_Created != null)
                    return m_Created[aKey];
                return new JSONLazyCreator(this, aKey);
            }
            set
            {
                Created()[aKey] = value;
            }
        }

        public override void Add(string aKey, JSONNode aItem)
        {
            Created().Add(aKey, aItem);
        }

        public override string ToString()
        {
            return "";
        }
    }
}
