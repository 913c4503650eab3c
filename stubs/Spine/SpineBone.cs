// Stand-in for Spine's Spine.Unity.SpineBone attribute: marks a string field as a bone name of the skeleton named by dataField (editor help only).
using System;

namespace Spine.Unity
{
    [AttributeUsage(AttributeTargets.Field)]
    public class SpineBone : Attribute
    {
        public string startsWith;
        public string dataField;

        public SpineBone(string startsWith = "", string dataField = "")
        {
            this.startsWith = startsWith;
            this.dataField = dataField;
        }
    }
}
