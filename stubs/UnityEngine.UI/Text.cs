// Stands in for the Unity engine: UnityEngine.UI.Text, a UI label (its string and size as state).
namespace UnityEngine.UI
{
    public class Text : Graphic
    {
        [SerializeField]
        internal string m_Text = "";

        public int fontSize = 14;

        // Setting null stores "", as in Unity.
        public virtual string text
        {
            get { return m_Text; }
            set { m_Text = value ?? ""; }
        }
    }
}
