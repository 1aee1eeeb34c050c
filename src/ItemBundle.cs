/*
 * Keeps a list of items, one entry per ID, and can save each count to PlayerPrefs under the key
 * bundleID followed by the item ID. BorrowItem takes a count out of the list and records it in
 * borrowList. ReturnBorrow drops that record and adds the items back through AddItem. While items
 * are lent, the saved counts and GetItemCountForQuest still include them.
 */
using System;
using System.Collections.Generic;
using UnityEngine;






	public class ItemBundle
	{


		public List<Item> containItems;
		public bool needSave;
		public string bundleID = "none";
		/// <summary>
		/// Each entry is the exact Item passed to BorrowItem. Several entries may share an ID.
		/// </summary>
		private List<Item> borrowList = new List<Item>();

		public ItemBundle()
		{
			containItems = new List<Item>();
		}
		public ItemBundle(Item item)
		{
			containItems = new List<Item>();
			containItems.Add(item);
		}
		public ItemBundle(Item item1, Item item2)
		{
			containItems = new List<Item>();
			containItems.Add(item1);
			containItems.Add(item2);
		}
		public ItemBundle(Item item1,Item item2,Item item3)
		{
			containItems = new List<Item>();
			containItems.Add(item1);
			containItems.Add(item2);
			containItems.Add(item3);
		}
		public ItemBundle(List<Item> list)
		{
			// Uses the caller's list as it is: it is not copied or sorted.
			containItems = list;
		}
		public void AddItem(Item item)
		{
			for (int i = 0; i < this.containItems.Count; i++)
			{
				// A matching ID merges counts, so a new entry is added only for an unseen ID.
				if (this.containItems[i].ID == item.ID)
				{
					this.containItems[i].AddCount(item.Count);
					if (this.needSave)
					{
						PlayerPrefs.SetInt(this.bundleID + this.containItems[i].ID.ToString(), this.containItems[i].Count+ GetBorrowCount(containItems[i].ID));
						PlayerPrefs.Save();

					}
					return;
				}
			}
			this.containItems.Add(item);
			if (this.needSave)
			{
				PlayerPrefs.SetInt(this.bundleID + item.ID.ToString(), item.Count);
				PlayerPrefs.Save();

			}
			// This swaps the new entry toward the front until its ID is in order. It relies on the
			// list being sorted by ID already, so one pass is enough. Example: IDs 2, 5, 9 plus a
			// new 4 become 2, 4, 5, 9.
			for (int i = this.containItems.Count - 1; i > 0; i--)
			{
				if (this.containItems[i].ID < this.containItems[i - 1].ID)
				{
					Item tmp = this.containItems[i];
					this.containItems[i] = this.containItems[i - 1];
					this.containItems[i - 1] = tmp;
				}
				else
				{
					break;
				}
			}
		}

		public bool HaveItem(Item item)
		{
			for (int i = 0; i < this.containItems.Count; i++)
			{
				// Only the first entry with this ID is checked; the loop stops there even if that
				// count is too small.
				if(this.containItems[i].ID == item.ID)
				{
					if(this.containItems[i].Count >= item.Count)
					{
						return true;
					}
					else
					{
						break;
					}
				}
			}
			return false;
		}
		public int GetItemCountForQuest(int itemID)
		{
			int c = 0;
			for (int i = 0; i < this.containItems.Count; i++)
			{
				if (this.containItems[i].ID == itemID)
				{
				
						c += this.containItems[i].Count;
						break;	
				}
			}
			// Example: 3 held plus two lent records of 2 each gives 7.
			foreach (var t in borrowList)
			{
				if (t.ID == itemID)
				{
					c += t.Count;
					
				}
			}
			return c;
		}
		public bool ConsumeItem(Item item)
		{
			for (int i = 0; i < this.containItems.Count; i++)
			{
				if (this.containItems[i].ID == item.ID)
				{
					if (this.containItems[i].Count >= item.Count)
					{
						if (this.needSave)
						{
							// Saved before Remove, so the stored value is the count after this
							// consumption; lent items are added back, as in AddItem.
							PlayerPrefs.SetInt(this.bundleID + this.containItems[i].ID.ToString(), this.containItems[i].Count - item.Count + GetBorrowCount(containItems[i].ID));
							PlayerPrefs.Save();

						}
						if (this.containItems[i].Remove(item.Count))
						{
							
							// The entry is removed from the list when Item.Remove returns true.
							this.containItems.RemoveAt(i);
						}
						return true;
					}
					else
					{
						break;
					}
				}
			}
			return false;
		}
		int GetBorrowCount(int id)
		{
			int c = 0;
			for (int i = 0; i < this.borrowList.Count; i++)
			{
				if (this.borrowList[i].ID == id)
				{
					c+= this.borrowList[i].Count;
				}
			}
			return c;
		}
		public bool BorrowItem(Item item)
		{
			// A zero count succeeds without being recorded.
			if (item.Count == 0)
			{
				return true;
			}
			for (int i = 0; i < this.containItems.Count; i++)
			{
				if (this.containItems[i].ID == item.ID)
				{
					if (this.containItems[i].Count >= item.Count)
					{
						this.containItems[i].Remove(item.Count);
						borrowList.Add(item);
						return true;
					}
					else
					{
						break;
					}
				}
			}
			return false;
		}
		public void ReturnBorrow(Item item)
		{
			for (int i = 0; i < this.borrowList.Count; i++)
			{
				// Removes the first record with this ID, whatever its count. The returned count is
				// then added back to the held items.
				if (item.ID == this.borrowList[i].ID)
				{
					this.borrowList.RemoveAt(i);
					break;
				}
			}
			AddItem(item);
		}
	}
