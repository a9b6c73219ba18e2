/*
 * String field view model with commit and rollback. CommitField snapshots FieldValue, and
 * RollBackField restores it through the setter so bindings update; both start empty, so rolling
 * back before any commit clears the field.
 */
using System.Runtime.CompilerServices;
using Jalralio.Common.Models;
using EvteVan.Models;

namespace EvteVan.ViewModels.Filters
{
    public class EntryFieldViewModel:BaseFieldViewModel
    {
        private string fieldValue = string.Empty;
        private string rollBackField = string.Empty;

        public EntryFieldViewModel() { }

        public string FieldValue
        {
            get { return fieldValue; }
            set { RaiseAndUpdate(ref fieldValue, value); }
        }

        public override void RollBackField()
        {
            FieldValue = rollBackField;
        }

        public override void CommitField()
        {
            rollBackField = FieldValue;
        }
    }
}
