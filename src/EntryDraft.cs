/*
 * Holds a name, a value and an order number; Copy duplicates all three into a new instance.
 */
using AndroidX.Preference;

namespace App.Calendar
{
	class EntryDraft
	{
		public string Name = string.Empty;
		public string Value = string.Empty;
		public int Order;
		//クローン
		public EntryDraft Copy()
		{
			return new EntryDraft()
			{
				Name = this.Name,
				Value = this.Value,
				Order = this.Order
			};


		}
	}
}
