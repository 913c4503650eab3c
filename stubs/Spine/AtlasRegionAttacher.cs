// Stand-in for Spine's Spine.Unity.Modules.AtlasRegionAttacher: only the type and its serializable SlotRegionPair list entry are used.
using System;
using UnityEngine;

namespace Spine.Unity.Modules
{
    public class AtlasRegionAttacher : MonoBehaviour
    {
        [Serializable]
        public class SlotRegionPair
        {
        }
    }
}
