namespace DragDrop
{
    /// <summary>
    /// A handler of DragDropObject's DropPreview event: the dragged object, the target under it,
    /// and whether the target would take the drop.
    /// </summary>
    public delegate void DropPreviewHandler(DragDrop.DragDropObject dragObj, DragDrop.DragDropObject dropTarget, bool allowed);
}
