/*
 * Converts between a row's position in a DataTable and its ID column value, in both directions.
 */
using System;
using System.Data;

namespace JALREZA.Phone
{
	class Utility
	{
		/// <summary>
		///  根据数据集序列取数据库定义的ID
		/// </summary>
		/// <param name="dt">数据集</param>
		/// <param name="index">数据集序列</param>
		/// <returns>数据库存在的ID</returns>
		public static int GetDbIDByIndex(DataTable dt, int index)
		{
			int ID = 0;

			try
			{
				if (dt.Rows.Count > 0)
				{
					// Any failure here, such as an out-of-range index or a non-numeric ID, leaves
					// the result at 0.
					ID = int.Parse(dt.Rows[index]["ID"].ToString());
				}
			}
			catch (Exception)
			{
			}

			return ID;
		}

		/// <summary>
		///  根据数据库的ID值取数据集的偏移序列
		/// </summary>
		/// <param name="dt">数据集</param>
		/// <param name="dbID">数据库数的ID值</param>
		/// <returns>数据集中的偏移序列</returns>
		public static int GetIndexByDbID(DataTable dt, int dbID)
		{
			int index = -1;

			for (int i = 0; i < dt.Rows.Count; i++)
			{
				// Compares text forms, so a stored "007" never matches 7; no match yields -1.
				if (dt.Rows[i]["ID"].ToString().Equals(dbID.ToString()))
				{
					index = i;
					break;
				}
			}

			return index;
		}
	}
}
