namespace vf
{
    /// <summary>
    /// Handler of a formation slot's ChoiceMade event: the partner, the slot number and the
    /// position type of the slot chosen.
    /// </summary>
    public delegate void ctm(int partnerId, int slotNumber, int positionType);
}
