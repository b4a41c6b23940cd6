// Stand-in of TextMeshPro's dropdown, for running this project without it.
using System;
using System.Collections.Generic;
using StandIn;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace TMPro
{
    public class TMP_Dropdown : Selectable, User.IPickable
    {
        [Serializable]
        public class OptionData
        {
            [SerializeField] string m_Text;
            public OptionData() { }
            public OptionData(string text) { m_Text = text; }
            public string text { get => m_Text; set => m_Text = value; }
        }

        [Serializable] public class DropdownEvent : UnityEvent<int> { }

        [SerializeField] Graphic m_Placeholder;
        [SerializeField] int m_Value;
        [SerializeField] List<OptionData> m_Options = new List<OptionData>();
        [SerializeField] DropdownEvent m_OnValueChanged = new DropdownEvent();

        /// <summary>Shown while nothing is chosen; with one, value may be -1 (nothing chosen).</summary>
        public Graphic placeholder { get => m_Placeholder; set { m_Placeholder = value; Refresh(); } }
        public List<OptionData> options { get => m_Options; set { m_Options = value ?? new List<OptionData>(); Refresh(); } }
        public DropdownEvent onValueChanged { get => m_OnValueChanged; set => m_OnValueChanged = value; }

        /// <summary>The chosen index, kept within the options (or -1 with a placeholder); listeners hear only of a change.</summary>
        public int value
        {
            get => m_Value;
            set
            {
                int v = Math.Max(m_Placeholder != null ? -1 : 0, Math.Min(value, m_Options.Count - 1));
                if (v == m_Value) return;
                m_Value = v;
                Refresh();
                m_OnValueChanged.Invoke(v);
            }
        }

        /// <summary>Shows the placeholder while nothing is chosen.</summary>
        void Refresh()
        {
            bool chosen = m_Value >= 0 && m_Value < m_Options.Count;
            if (m_Placeholder != null) m_Placeholder.enabled = !chosen;
        }

        public void AddOptions(List<string> options) { foreach (var s in options) m_Options.Add(new OptionData(s)); Refresh(); }
        public void ClearOptions() { m_Options.Clear(); m_Value = m_Placeholder != null ? -1 : 0; Refresh(); }

        int User.IPickable.Count => m_Options.Count;
        /// <summary>The user picks an entry of the open list.</summary>
        void User.IPickable.Pick(int index) => value = index;
    }
}
