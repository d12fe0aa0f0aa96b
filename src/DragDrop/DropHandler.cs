namespace DragDrop
{
    /// <summary>
    /// A handler of DragDropObject's Drop event: the dragged object and the target it was dropped on.
    /// </summary>
    public delegate void DropHandler(DragDrop.DragDropObject dragObj, DragDrop.DragDropObject dropTarget);
}
