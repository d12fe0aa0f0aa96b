/*
 * Holds a version number and a list of Range2 products, and converts them to and from a
 * protobuf-style byte stream. Every setter and list mutator zeroes cachedSize so that
 * CalculateSize rebuilds it on its next call. Serialize writes the fields in the same order that
 * CalculateSize counts them: field 1 is the version as a varint, and field 2 repeats once per
 * product as a length-prefixed nested message. Deserialize adds the decoded products to the end of
 * the current list rather than replacing it.
 */
namespace App.Catalogs
{
    using App.Protocol;
    using App.Ranges2;
    using Encoding;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;

    public class Catalog3 : MessageBase
    {
        /// <summary>
        /// Encoded byte length, where 0 means not yet computed. A computed size is at least two
        /// bytes (the version tag plus its value), so 0 never stands for a real size.
        /// </summary>
        private int cachedSize;
        private int version;
        private List<Range2> products;

        public int GetVersion()
        {
            return this.version;
        }

        public void SetVersion(int value)
        {
            this.version = value;
            this.cachedSize = 0;
        }

        public List<Range2> GetProducts()
        {
            // ToList builds a new list, so adding to or removing from the result leaves this
            // message and its cached size untouched. The Range2 elements themselves are shared,
            // not copied.
            return this.products.ToList<Range2>();
        }

        public void SetProducts(List<Range2> value)
        {
            // Stores the caller's list reference as is, so that list becomes the backing store for
            // every later read, write and mutation.
            this.products = value;
            this.cachedSize = 0;
        }

        public int GetProductCount()
        {
            return this.products.Count;
        }

        public Range2 GetProduct(int index)
        {
            return this.products[index];
        }

        public void ReplaceProduct(int index, Range2 product)
        {
            this.products[index] = product;
            this.cachedSize = 0;
        }

        public void RemoveProductAt(int index)
        {
            this.products.RemoveAt(index);
            this.cachedSize = 0;
        }

        public void AddProduct(Range2 product)
        {
            this.products.Add(product);
            this.cachedSize = 0;
        }

        public Catalog3()
        {
            Bootstrapper.Bootstrap3.EnsureInitialized();
            this.products = new List<Range2>();
        }

        public Catalog3(byte[] data)
        {
            Bootstrapper.Bootstrap3.EnsureInitialized();
            // The list has to exist before Deserialize runs, because decoding adds each product to
            // it.
            this.products = new List<Range2>();
            this.Deserialize(data);
        }

        public int CalculateSize()
        {
            if (this.cachedSize == 0)
            {
                // Tag 8 is field 1 with wire type 0 (varint) and takes one byte. A version of 300
                // adds two more bytes, so a catalog with no products measures 3.
                this.cachedSize += WireFormat.ComputeVarint32Size(8);
                this.cachedSize += WireFormat.ComputeVarint32Size(this.GetVersion());
                foreach (Range2 product in this.products)
                {
                    // Each product costs a one-byte tag 0x12 (field 2, length-delimited), the
                    // varint size of its length, and the length itself. A 5-byte product therefore
                    // adds 1 + 1 + 5 = 7.
                    this.cachedSize += WireFormat.ComputeVarint32Size(0x12);
                    this.cachedSize += WireFormat.ComputeVarint32Size(product.ComputeSize);
                    this.cachedSize += product.ComputeSize;
                }
            }
            return this.cachedSize;
        }

        public byte[] Serialize()
        {
            MemoryStream output = new MemoryStream();
            BinaryWriter writer = new BinaryWriter(output);
            this.Serialize(writer);
            return output.ToArray();
        }

        public void Serialize(BinaryWriter writer)
        {
            // The version is written even when it is zero, which matches CalculateSize because it
            // always counts it.
            WireFormat.WriteVarint32(writer, 8);
            WireFormat.WriteVarint32(writer, this.GetVersion());
            foreach (Range2 product in this.products)
            {
                WireFormat.WriteVarint32(writer, 0x12);
                // The length prefix lets the reader hand exactly that many bytes to the nested
                // product's MergeFrom.
                WireFormat.WriteVarint32(writer, product.ComputeSize);
                product.WriteTo(writer);
            }
        }

        public void Deserialize(byte[] data)
        {
            BinaryReader reader = new BinaryReader(new MemoryStream(data));
            this.Deserialize(reader, data.Length);
        }

        public void Deserialize(BinaryReader reader, int remaining)
        {
            int tag;
            int length;
            Range2 product;
            while (remaining > 0)
            {
                // remaining falls by the byte count that each read reports, and the loop stops
                // once it reaches zero or below.
                remaining -= WireFormat.ReadVarint32(reader, out tag);
                // Shifting off the low three wire-type bits leaves the field number. For example,
                // 0x12 >> 3 = 2.
                switch ((tag >> 3))
                {
                    case 1:
                        remaining -= WireFormat.ReadVarint32(reader, out this.version);
                        break;

                    case 2:
                        remaining -= WireFormat.ReadVarint32(reader, out length);
                        product = new Range2();
                        product.MergeFrom(reader, length);
                        // MergeFrom receives the length as its byte budget, so the same amount is
                        // taken off remaining here to keep the outer count in step with the
                        // stream.
                        remaining -= length;
                        this.products.Add(product);
                        break;
                }
            }
        }
    }
}
