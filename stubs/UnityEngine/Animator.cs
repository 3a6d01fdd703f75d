// Stands in for the Unity engine: UnityEngine.Animator, which here only keeps its controller: no states,
// no clips, so the parameters the scripts set drive nothing and are not kept.
namespace UnityEngine
{
    public class Animator : Behaviour
    {
        [SerializeField] RuntimeAnimatorController controller;

        public RuntimeAnimatorController runtimeAnimatorController
        {
            get { return controller; }
            set { controller = value; }
        }

        public void SetBool(string name, bool value) { }
        public void SetInteger(string name, int value) { }
        public void SetFloat(string name, float value) { }
    }
}
