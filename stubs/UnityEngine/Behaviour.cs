// Stand-in for Unity's Behaviour: a component that can be enabled; toggling sends OnEnable/OnDisable while active.
namespace UnityEngine
{
    public class Behaviour : Component
    {
        internal bool enabledFlag = true;
        internal bool awoken;
        internal bool running;
        internal bool started;

        public bool enabled
        {
            get { return enabledFlag; }
            set
            {
                if (enabledFlag == value) return;
                enabledFlag = value;
                if (owner != null) Engine.UpdateState(this);
            }
        }

        public bool isActiveAndEnabled { get { return enabledFlag && owner != null && owner.activeInHierarchy; } }
    }
}
