/*
 * Declares a model type that adds no members to ModelBase.
 */
using AbstractModels;
public class BuffBase : ModelBase
{
}
