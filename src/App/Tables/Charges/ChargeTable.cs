/*
 * Maps each ChargeRecord to its ChargeType id after OnInit, and FindByChargeType and GetCharge
 * return the record for a type, or null when none was loaded.
 */
using System.Collections.Generic;
using App.DataTables;
using Game.Charges;
using GameDefinitions;

namespace App.Tables.Charges
{
    public class ChargeTable : DataTable<ChargeRecord>
    {
        // This method under the name its callers use.
        public ChargeRecord FindByChargeType(GameConstants2.ChargeType chargeType)
        {
            return GetCharge(chargeType);
        }

        private Dictionary<GameConstants2.ChargeType, ChargeRecord> chargesByType;

        public ChargeTable()
        {
            chargesByType = new Dictionary<GameConstants2.ChargeType, ChargeRecord>();
        }

        public override void OnInit(List<ChargeRecord> items)
        {
            foreach (ChargeRecord current in items)
            {
                // A duplicate id keeps the first record seen and drops the rest, which keeps Add
                // from throwing.
                if (!chargesByType.ContainsKey(current.id))
                {
                    chargesByType.Add(current.id, current);
                }
            }
        }

        public ChargeRecord GetCharge(GameConstants2.ChargeType chargeType)
        {
            // Checking first means an unknown type yields null rather than the
            // KeyNotFoundException the indexer alone would throw.
            if (chargesByType.ContainsKey(chargeType))
            {
                return chargesByType[chargeType];
            }
            return null;
        }
    }
}
