/*
 * Serializable record holding a section name plus lists of subsection names and subsection panel
 * objects, editable in the Inspector.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Utilities
{
    [System.Serializable]
    public class SubSectionInfo
    {
        public string sectionName;
        public List<string> subSectionNames = new List<string>();
        public List<GameObject> subSectionPanels = new List<GameObject>();
    }
}
