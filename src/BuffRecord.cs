/*
 * Model type deriving from ModelBase that adds one public integer buff identifier.
 */
using AbstractModels;
public class BuffRecord : ModelBase
{
    public int buffId;
}
