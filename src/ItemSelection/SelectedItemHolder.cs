/*
 * Model that holds one room list message set by a caller and returns it unchanged; it is null
 * until first set.
 */
using App.Protocol.Room;

namespace ItemSelection
{
	/// <summary>
	/// 当前选中的数据
	/// </summary>
	public class SelectedItemHolder : AbstractModels.ModelBase
	{
		private RoomListMessage m_SelectedItem;

		public void SetSelectedItem(RoomListMessage item)
		{
			m_SelectedItem = item;
		}

		public RoomListMessage GetSelectedItem()
		{
			return m_SelectedItem;
		}
	}
}
