/*
 * Builds a tab bar from TabItemInfo entries by cloning a template button, then keeps the selected
 * tab disabled and reports each choice through OnTabSelect. SelectedTabID carries the choice from
 * one BuildTab call to the next.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace TELRINIA.Entities
{
    public class TabItemInfo
    {
        public string TabID;
        public string Text;
        public bool Selected;
    }

    /// <summary>
    /// Tab bar: one copy of tabItem (Button with a Text child) per tab, named by its TabID.
    /// The selected tab is not clickable.
    /// </summary>
    public class TabHeader : MonoBehaviour
    {
        /// <summary>
        /// The template stays a child of this object and is skipped when old tabs are cleared, so
        /// it can be cloned again on every rebuild.
        /// </summary>
        public GameObject tabItem;
        public Action<string> OnTabSelect;
        public string SelectedTabID;

        private List<Button> tabButtons = new List<Button>();

        public void BuildTab(List<TabItemInfo> tabs)
        {
            // Destroy takes effect at the end of the frame, so the old tabs still sit in the
            // hierarchy while the new ones are added.
            foreach (Transform child in transform)
            {
                if (child.gameObject != tabItem)
                {
                    Destroy(child.gameObject);
                }
            }
            tabButtons.Clear();
            foreach (TabItemInfo info in tabs)
            {
                GameObject go = Instantiate(tabItem, transform, false);
                go.name = info.TabID;
                go.SetActive(true);
                go.GetComponentInChildren<Text>().text = info.Text;
                Button btn = go.GetComponent<Button>();
                string id = info.TabID;
                btn.onClick.AddListener(() => SelectTab(id));
                tabButtons.Add(btn);
            }
            // The stored choice wins, then the server's default, then the first tab.
            TabItemInfo first = tabs.Find(t => t.TabID == SelectedTabID) ?? tabs.Find(t => t.Selected);
            // An empty list leaves no tab selected and raises no OnTabSelect.
            if (first == null && tabs.Count > 0)
            {
                first = tabs[0];
            }
            if (first != null)
            {
                SelectTab(first.TabID);
            }
        }

        private void SelectTab(string tabID)
        {
            SelectedTabID = tabID;
            foreach (Button btn in tabButtons)
            {
                // Buttons are matched by the object name set from TabID. If two tabs share an id,
                // both are disabled when either one is chosen.
                btn.interactable = btn.gameObject.name != tabID;
            }
            if (OnTabSelect != null)
            {
                OnTabSelect(tabID);
            }
        }
    }
}
