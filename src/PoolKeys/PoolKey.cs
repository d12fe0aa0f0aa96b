/*
 * A single PoolKey, built by the static constructor and shared through Instance.
 */
using AbstractModels;

namespace PoolKeys {
    public class PoolKey : ModelBase {
        public static PoolKey Instance;

        private PoolKey()
            : base()
        {
        }

        static PoolKey()
        {
            Instance = new PoolKey();
        }
    }
}
