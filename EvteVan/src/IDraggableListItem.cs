/*
 * A contract that exposes a single read-only string property for draggable list items.
 */
namespace EvteVan
{
	public interface IDraggableListItem
	{
		string DraggableListItemName { get; }
	}
}
