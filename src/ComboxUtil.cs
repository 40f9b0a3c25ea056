namespace System.Windows.Forms.Components
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Core.Commons;
    using System.Windows.Forms;

    /// <summary>
    /// Builds combo boxes from the program's own named drop-down lists.
    /// </summary>
    public class ComboxUtil
    {
        public enum ComboFieldType
        {
            Code,
        }

        public ComboxUtil(Dictionary<string, ComboxItem[]> comboLists)
        {
            this.m_ComboLists = comboLists;
        }

        /// <summary>
        /// Fills the combo box with the named list, as DictionaryEntry items of Key and Value. An
        /// unknown name throws KeyNotFoundException.
        /// </summary>
        public void ConstructCombox(ComboBox cmb, string comboxName, bool withEmptyItem)
        {
            List<DictionaryEntry> entries = new List<DictionaryEntry>();
            if (withEmptyItem)
            {
                entries.Add(new DictionaryEntry(string.Empty, string.Empty));
            }
            foreach (ComboxItem item in this.m_ComboLists[comboxName])
            {
                entries.Add(new DictionaryEntry(item.Key, item.Value));
            }
            BindingSource bindSource = new BindingSource();
            bindSource.DataSource = entries;
            cmb.DataSource = bindSource;
            cmb.DisplayMember = "Value";
            cmb.ValueMember = "Key";
        }

        /// <summary>
        /// Selects the item whose key equals the value, or none (SelectedIndex -1) when no key does.
        /// </summary>
        public void SetSelectedItem(ComboBox cmb, ComboFieldType fieldType, string value)
        {
            int index = -1;
            for (int i = 0; i < cmb.Items.Count; i++)
            {
                if (((DictionaryEntry)cmb.Items[i]).Key.ToString() == value)
                {
                    index = i;
                    break;
                }
            }
            cmb.SelectedIndex = index;
        }

        public string GetSelectedText(ComboBox cmb)
        {
            if (cmb.SelectedItem == null)
            {
                return string.Empty;
            }
            return ((DictionaryEntry)cmb.SelectedItem).Value.ToString();
        }

        private Dictionary<string, ComboxItem[]> m_ComboLists;
    }
}
