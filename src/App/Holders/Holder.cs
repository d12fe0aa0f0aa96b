namespace App.Holders
{
    /// <summary>
    /// Wraps one data record that battle code reads through GetValue, so derived views can add
    /// values computed from it.
    /// </summary>
    public class Holder<T>
    {
        private T value;

        public Holder(T value)
        {
            this.value = value;
        }

        public T GetValue()
        {
            return value;
        }
    }
}
