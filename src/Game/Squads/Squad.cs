/*
 * Holds a squad: a nested header message, lists of unit ids and order ids, three integer stats and
 * a list of nested Route messages. It converts these to and from a key-plus-varint wire format.
 * Fields go out in field-number order: the header under key 10 with a length prefix, each unit id
 * under 16 and each order id under 24, then energy, morale and speed always under 32, 40 and 48.
 * Each route follows under 58 with a prefix from Route.ComputeSize. Setters clear cachedSize;
 * Deserialize replaces the header and appends to the three lists.
 */
using System;
using System.Text;
using System.IO;
using System.Collections.Generic;
using System.Linq;

namespace Game.Squads
{
	public class Squad : App.Protocol.MessageBase
	{
		private int cachedSize;
		/// <summary>
		/// Stays null after the parameterless constructor, and ComputeSize and Serialize both call
		/// into it unconditionally, so it must be set before either runs.
		/// </summary>
		private Messages2.Actor2 header;
		public Messages2.Actor2 GetHeader()
		{
			return header;
		}

		public void SetHeader(Messages2.Actor2 value)
		{
			header = value;
			cachedSize = 0;
		}

		/// <summary>
		/// SetUnitIds, SetOrderIds and SetRoutes store the given list itself, while the matching
		/// getters return copies.
		/// </summary>
		private List<int> unitIds;
		private List<int> orderIds;
		private int energyValue;
		private int morale;
		private int speed;
		private List<Game.Routes.Route> routes;
		public List<int> GetUnitIds()
		{
			return Enumerable.ToList(unitIds);
		}

		public void SetUnitIds(List<int> value)
		{
			unitIds = value;
			cachedSize = 0;
		}

		public int CountUnits()
		{
			return unitIds.Count;
		}

		public int GetUnitIdAt(int index)
		{
			return unitIds[index];
		}

		public void SetUnitIdAt(int index, int value)
		{
			unitIds[index] = value;
			cachedSize = 0;
		}

		public void RemoveUnitIdAt(int index)
		{
			unitIds.RemoveAt(index);
			cachedSize = 0;
		}

		public void AddUnitId(int value)
		{
			unitIds.Add(value);
			cachedSize = 0;
		}

		public List<int> GetOrderIds()
		{
			return Enumerable.ToList(orderIds);
		}

		public void SetOrderIds(List<int> value)
		{
			orderIds = value;
			cachedSize = 0;
		}

		public int CountOrders()
		{
			return orderIds.Count;
		}

		public int GetOrderIdAt(int index)
		{
			return orderIds[index];
		}

		public void SetOrderIdAt(int index, int value)
		{
			orderIds[index] = value;
			cachedSize = 0;
		}

		public void RemoveOrderIdAt(int index)
		{
			orderIds.RemoveAt(index);
			cachedSize = 0;
		}

		public void AddOrderId(int value)
		{
			orderIds.Add(value);
			cachedSize = 0;
		}

		public int energy
		{
			get
			{
				return energyValue;
			}

			set
			{
				energyValue = value;
				cachedSize = 0;
			}
		}

		public int GetMorale()
		{
			return morale;
		}

		public void SetMorale(int value)
		{
			morale = value;
			cachedSize = 0;
		}

		public int GetSpeed()
		{
			return speed;
		}

		public void SetSpeed(int value)
		{
			speed = value;
			cachedSize = 0;
		}

		public List<Game.Routes.Route> GetRoutes()
		{
			return Enumerable.ToList(routes);
		}

		public void SetRoutes(List<Game.Routes.Route> value)
		{
			routes = value;
			cachedSize = 0;
		}

		public int CountRoutes()
		{
			return routes.Count;
		}

		public Game.Routes.Route GetRouteAt(int index)
		{
			return routes[index];
		}

		public void SetRouteAt(int index, Game.Routes.Route value)
		{
			routes[index] = value;
			cachedSize = 0;
		}

		public void RemoveRouteAt(int index)
		{
			routes.RemoveAt(index);
			cachedSize = 0;
		}

		public void AddRoute(Game.Routes.Route value)
		{
			routes.Add(value);
			cachedSize = 0;
		}

		public Squad()
		{
			Bootstrapper.Bootstrap3.EnsureInitialized();
			unitIds = new List<int>();
			orderIds = new List<int>();
			routes = new List<Game.Routes.Route>();
		}

		public Squad(System.Byte[] bytes_)
		{
			Bootstrapper.Bootstrap3.EnsureInitialized();
			unitIds = new List<int>();
			orderIds = new List<int>();
			routes = new List<Game.Routes.Route>();
			Deserialize(bytes_);
		}

		/// <summary>
		/// Example: header size 4, one unit id 3, no orders, stats all 0 and no routes gives 1 + 1
		/// + 4 for the header, 2 for the unit id and 6 for the three stats, 14 in all.
		/// </summary>
		public int ComputeSize()
		{
			if (cachedSize == 0)
			{
				cachedSize += Encoding.WireFormat.ComputeVarint32Size(10);
				cachedSize += Encoding.WireFormat.ComputeVarint32Size(GetHeader().GetSerializedSize());
				cachedSize += GetHeader().GetSerializedSize();
				foreach (var i_ in unitIds)
				{
					cachedSize += Encoding.WireFormat.ComputeVarint32Size(16);
					cachedSize += Encoding.WireFormat.ComputeVarint32Size(i_);
				}

				foreach (var i_ in orderIds)
				{
					cachedSize += Encoding.WireFormat.ComputeVarint32Size(24);
					cachedSize += Encoding.WireFormat.ComputeVarint32Size(i_);
				}

				cachedSize += Encoding.WireFormat.ComputeVarint32Size(32);
				cachedSize += Encoding.WireFormat.ComputeVarint32Size(energy);
				cachedSize += Encoding.WireFormat.ComputeVarint32Size(40);
				cachedSize += Encoding.WireFormat.ComputeVarint32Size(GetMorale());
				cachedSize += Encoding.WireFormat.ComputeVarint32Size(48);
				cachedSize += Encoding.WireFormat.ComputeVarint32Size(GetSpeed());
				foreach (var i_ in routes)
				{
					cachedSize += Encoding.WireFormat.ComputeVarint32Size(58);
					cachedSize += Encoding.WireFormat.ComputeVarint32Size(i_.ComputeSize());
					cachedSize += i_.ComputeSize();
				}
			}

			return cachedSize;
		}

		public Byte[] Serialize()
		{
			var MemStream_ = new MemoryStream();
			var BinaryWriter_ = new BinaryWriter(MemStream_);
			Serialize(BinaryWriter_);
			return MemStream_.ToArray();
		}

		public void Serialize(BinaryWriter bw)
		{
			Encoding.WireFormat.WriteVarint32(bw, 10);
			// The prefix is GetSerializedSize, so it must match the bytes the header's Serialize
			// writes next; the same holds for each route's ComputeSize below.
			Encoding.WireFormat.WriteVarint32(bw, GetHeader().GetSerializedSize());
			GetHeader().Serialize(bw);
			foreach (var i_ in unitIds)
			{
				Encoding.WireFormat.WriteVarint32(bw, 16);
				Encoding.WireFormat.WriteVarint32(bw, i_);
			}

			foreach (var i_ in orderIds)
			{
				Encoding.WireFormat.WriteVarint32(bw, 24);
				Encoding.WireFormat.WriteVarint32(bw, i_);
			}

			Encoding.WireFormat.WriteVarint32(bw, 32);
			Encoding.WireFormat.WriteVarint32(bw, energy);
			Encoding.WireFormat.WriteVarint32(bw, 40);
			Encoding.WireFormat.WriteVarint32(bw, GetMorale());
			Encoding.WireFormat.WriteVarint32(bw, 48);
			Encoding.WireFormat.WriteVarint32(bw, GetSpeed());
			foreach (var i_ in routes)
			{
				Encoding.WireFormat.WriteVarint32(bw, 58);
				Encoding.WireFormat.WriteVarint32(bw, i_.ComputeSize());
				i_.Serialize(bw);
			}
		}

		public void Deserialize(System.Byte[] bytes_)
		{
			var BinaryReader_ = new BinaryReader(new MemoryStream(bytes_));
			Deserialize(BinaryReader_, bytes_.Length);
		}

		/// <summary>
		/// len_ counts down by the bytes each read consumes; keys are matched by field number, so
		/// fields may arrive in any order.
		/// </summary>
		public void Deserialize(BinaryReader br, int len_)
		{
			while (len_ > 0)
			{
				int i_;
				len_ -= Encoding.WireFormat.ReadVarint32(br, out i_);
				// Shifting off the wire-type bits turns key 10 into field 1 and key 58 into field
				// 7.
				int btag_ = (byte)(i_ >> 3);
				switch (btag_)
				{
					case 1:
						{
							int length;
							len_ -= Encoding.WireFormat.ReadVarint32(br, out length);
							// A fresh header replaces any earlier one and parses exactly length
							// bytes, which are deducted next because its reads are not counted
							// here.
							header = new Messages2.Actor2();
							header.Deserialize(br, length);
							len_ -= length;
							break;
						}

					case 2:
						{
							int i;
							len_ -= Encoding.WireFormat.ReadVarint32(br, out i);
							// Each key-16 value appends one id, so the list keeps both order and
							// duplicates.
							unitIds.Add(i);
							break;
						}

					case 3:
						{
							int i;
							len_ -= Encoding.WireFormat.ReadVarint32(br, out i);
							orderIds.Add(i);
							break;
						}

					case 4:
						len_ -= Encoding.WireFormat.ReadVarint32(br, out energyValue);
						break;
					case 5:
						len_ -= Encoding.WireFormat.ReadVarint32(br, out morale);
						break;
					case 6:
						len_ -= Encoding.WireFormat.ReadVarint32(br, out speed);
						break;
					case 7:
						{
							int length;
							len_ -= Encoding.WireFormat.ReadVarint32(br, out length);
							var item = new Game.Routes.Route();
							// The route reads exactly length bytes, which are then deducted from
							// len_ because the route's own reads do not change it.
							item.Deserialize(br, length);
							len_ -= length;
							routes.Add(item);
							break;
						}
				}
			}
		}
	}
}
