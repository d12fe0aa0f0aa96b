/*
 * Holds one battle-failure tip; a score of -1 marks a locked function.
 */
namespace App.Panels.Stats
{
    public class ItemInfo
    {
        public int slot;
        public int maxValue;              // 最大值
        public string description;
        public float score;
    }
}
