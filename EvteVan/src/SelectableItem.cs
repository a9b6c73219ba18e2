/*
 * Holds one selectable option for plain and draggable lists: a code, a display text that also
 * serves as the draggable name, a selected flag and a selected index that starts at -1. The
 * constructors build it from an employee, another item, plain strings, or a code looked up among
 * labels.
 */
using Jalralio.Common;
using Jalralio.Common.Models;
using EvteVan.Localization;
using System.Collections.Generic;

namespace EvteVan
{
    public class SelectableItem : IDraggableListItem
    {
        public bool IsSelected { get; set; }
        public string Code { get; set; }
        public string DisplayValue { get; set; }
        public int SelectedIndex { get; set; } = -1;
        public string  DraggableListItemName { get => DisplayValue; }

        public SelectableItem()
        {
        }

        public SelectableItem(Employee employee, bool isSelected = false)
        {
            this.IsSelected = isSelected;
            this.Code = employee.Id.ToString();
            this.DisplayValue = employee.Name;
        }

        /// <summary>
        /// A copy counts as selected by default, unlike the employee constructor. SelectedIndex is
        /// not copied and starts again at -1.
        /// </summary>
        public SelectableItem(SelectableItem item, bool isSelected = true)
        {
            this.IsSelected = isSelected;
            this.Code = item.Code;
            this.DisplayValue = item.DisplayValue;
        }

        public SelectableItem(string displayValue)
        {
            this.Code = string.Empty;
            this.DisplayValue = displayValue;
        }

        public SelectableItem(string code, string displayValue)
        {
            this.Code = code;
            this.DisplayValue = displayValue;
        }
        
        public SelectableItem(string code, List<string> codes, List<string> labels)
        {
            this.Code = code;
            // The display text comes from looking up this code in the given codes and labels
            // lists, and IsSelected stays false.
            this.DisplayValue = LocalizationLists.FindLabelByCode(this.Code, codes, labels);
        }
    }
}
