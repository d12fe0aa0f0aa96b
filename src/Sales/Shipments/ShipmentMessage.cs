/*
 * Encodes a shipment as an always-present id, a repeated nested ItemContainer field and an
 * optional weight, in protobuf-style wire format. Each parcel is length-delimited using its own
 * CalculateSize and is written by Serialize and read by Deserialize. The weight is counted and
 * written only when hasWeight is true, which SetWeight or reading field 3 makes it. Every setter
 * and list edit zeroes cachedSize, so the next CalculateSize call rebuilds the total.
 */
namespace Sales.Shipments {
    public class ShipmentMessage : global::App.Protocol.MessageBase {
        
        /// <summary>
        /// Cached encoded length; 0 means recompute.
        /// </summary>
        private int cachedSize;
        
        private int shipmentId;
        
        /// <summary>
        /// Field 2; each ItemContainer is a length-delimited nested message.
        /// </summary>
        private global::System.Collections.Generic.List<global::App.Inventory.Containers.ItemContainer> parcels;
        
        /// <summary>
        /// True after SetWeight or after field 3 is read. While false, weight adds no bytes and is
        /// not written. A weight of 0 that was explicitly set is still written.
        /// </summary>
        private bool hasWeight;
        
        private int weight;
        
        [global::System.Runtime.CompilerServices.SpecialName()]
        public int GetShipmentId() {
            return this.shipmentId;
        }
        
        [global::System.Runtime.CompilerServices.SpecialName()]
        public void SetShipmentId(int value) {
            this.shipmentId = value;
            this.cachedSize = 0;
        }
        
        [global::System.Runtime.CompilerServices.SpecialName()]
        public System.Collections.Generic.List<global::App.Inventory.Containers.ItemContainer> GetParcels() {
            // The copy is a new list, but it holds the same ItemContainer objects.
            return System.Linq.Enumerable.ToList(this.parcels);
        }
        
        [global::System.Runtime.CompilerServices.SpecialName()]
        public void SetParcels(System.Collections.Generic.List<global::App.Inventory.Containers.ItemContainer> value) {
            // Keeps the caller's list object itself, so it is shared.
            this.parcels = value;
            this.cachedSize = 0;
        }
        
        [global::System.Runtime.CompilerServices.SpecialName()]
        public int GetParcelCount() {
            return this.parcels.Count;
        }
        
        public global::App.Inventory.Containers.ItemContainer GetParcel(int index) {
            // List indexing throws ArgumentOutOfRangeException for an index outside 0 to
            // GetParcelCount()-1.
            return this.parcels[index];
        }
        
        public void SetParcel(int index, global::App.Inventory.Containers.ItemContainer value) {
            this.parcels[index] = value;
            this.cachedSize = 0;
        }
        
        public void RemoveParcel(int index) {
            this.parcels.RemoveAt(index);
            this.cachedSize = 0;
        }
        
        public void AddParcel(global::App.Inventory.Containers.ItemContainer value) {
            this.parcels.Add(value);
            this.cachedSize = 0;
        }
        
        [global::System.Runtime.CompilerServices.SpecialName()]
        public int GetWeight() {
            return this.weight;
        }
        
        [global::System.Runtime.CompilerServices.SpecialName()]
        public void SetWeight(int value) {
            this.weight = value;
            // Setting the value also marks it present for encoding.
            this.hasWeight = true;
            this.cachedSize = 0;
        }
        
        public ShipmentMessage() {
            global::Bootstrapper.Bootstrap3.EnsureInitialized();
            this.parcels = new System.Collections.Generic.List<global::App.Inventory.Containers.ItemContainer>();
        }
        
        public ShipmentMessage(byte[] data) {
            global::Bootstrapper.Bootstrap3.EnsureInitialized();
            // Created before MergeFrom so decoded parcels can be appended.
            this.parcels = new System.Collections.Generic.List<global::App.Inventory.Containers.ItemContainer>();
            this.MergeFrom(data);
        }
        
        [global::System.Runtime.CompilerServices.SpecialName()]
        public int CalculateSize() {
            // 8 is field 1 as a varint, 18 is field 2 length-delimited (2 << 3 | 2), and 24 is
            // field 3 as a varint. For example, id 7, one parcel of 6 bytes and weight 50 give 2 +
            // (1 + 1 + 6) + 2 = 12 bytes.
            if ((this.cachedSize == 0)) {
                this.cachedSize += global::Encoding.WireFormat.ComputeVarint32Size(8);
                this.cachedSize += global::Encoding.WireFormat.ComputeVarint32Size(this.GetShipmentId());
                foreach (global::App.Inventory.Containers.ItemContainer parcel in this.parcels) {
                    this.cachedSize += global::Encoding.WireFormat.ComputeVarint32Size(18);
                    this.cachedSize += global::Encoding.WireFormat.ComputeVarint32Size(parcel.CalculateSize());
                    // Each parcel's own size is added after its length prefix.
                    this.cachedSize += parcel.CalculateSize();
                }
                if (this.hasWeight) {
                    this.cachedSize += global::Encoding.WireFormat.ComputeVarint32Size(24);
                    this.cachedSize += global::Encoding.WireFormat.ComputeVarint32Size(this.GetWeight());
                }
            }
            return this.cachedSize;
        }
        
        public byte[] ToByteArray() {
            // Runs WriteTo over a new MemoryStream and returns the collected bytes.
            System.IO.MemoryStream stream = new System.IO.MemoryStream();
            System.IO.BinaryWriter writer = new System.IO.BinaryWriter(stream);
            this.WriteTo(writer);
            return stream.ToArray();
        }
        
        public void WriteTo(System.IO.BinaryWriter writer) {
            global::Encoding.WireFormat.WriteVarint32(writer, 8);
            // The id is always written, followed by parcels and then the optional weight, matching
            // CalculateSize.
            global::Encoding.WireFormat.WriteVarint32(writer, this.GetShipmentId());
            foreach (global::App.Inventory.Containers.ItemContainer parcel in this.parcels) {
                global::Encoding.WireFormat.WriteVarint32(writer, 18);
                // The prefix must equal what parcel.Serialize then writes, since a reader uses it
                // to find where the parcel ends.
                global::Encoding.WireFormat.WriteVarint32(writer, parcel.CalculateSize());
                parcel.Serialize(writer);
            }
            if (this.hasWeight) {
                global::Encoding.WireFormat.WriteVarint32(writer, 24);
                global::Encoding.WireFormat.WriteVarint32(writer, this.GetWeight());
            }
        }
        
        public void MergeFrom(byte[] data) {
            // Uses the array length as the decode budget.
            System.IO.BinaryReader reader = new System.IO.BinaryReader(new System.IO.MemoryStream(data));
            this.MergeFrom(reader, data.Length);
        }
        
        public void MergeFrom(System.IO.BinaryReader reader, int length) {
            // Reset because fields and the flag are assigned directly while reading.
            this.cachedSize = 0;
            while ((length > 0)) {
                int tag;
                // The byte count of each read comes off the remaining budget.
                length -= global::Encoding.WireFormat.ReadVarint32(reader, out tag);
                // The wire-type bits are dropped; for example, 18 >> 3 = 2 selects the parcel
                // case.
                byte fieldNumber = ((byte)((tag >> 3)));
                switch (fieldNumber) {
                    case 1:
                        length -= global::Encoding.WireFormat.ReadVarint32(reader, out this.shipmentId);
                        break;
                    case 2:
                        int size;
                        // The prefix becomes the parcel's own budget for Deserialize and is
                        // subtracted here, because length is passed by value.
                        length -= global::Encoding.WireFormat.ReadVarint32(reader, out size);
                        global::App.Inventory.Containers.ItemContainer parcel = new global::App.Inventory.Containers.ItemContainer();
                        parcel.Deserialize(reader, size);
                        length -= size;
                        // Parcels are appended, so repeated merges accumulate them.
                        this.parcels.Add(parcel);
                        break;
                    case 3:
                        length -= global::Encoding.WireFormat.ReadVarint32(reader, out this.weight);
                        // Marks the weight present, so re-encoding keeps field 3.
                        this.hasWeight = true;
                        break;
                }
            }
        }
    }
}
