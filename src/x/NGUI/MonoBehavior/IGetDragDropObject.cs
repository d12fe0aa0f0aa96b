namespace x.NGUI.MonoBehavior
{
    /// <summary>
    /// Something on a collider that knows the DragDropObject the collider belongs to.
    /// </summary>
    public interface IGetDragDropObject
    {
        DragDrop.DragDropObject GetDragDropObject();
    }
}
