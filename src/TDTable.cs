using System.Collections.Generic;
using UnityEngine;

namespace SydaTia.Game
{
	/// <summary>
	/// One CSV table of Resources/Config, loaded on first use: the rows after the header line, split
	/// at commas; a row is found by its first column.
	/// </summary>
	public class TDTable
	{
		private string m_Name;
		private List<string[]> m_Rows;

		public TDTable(string name)
		{
			m_Name = name;
		}

		public List<string[]> Rows
		{
			get
			{
				if (m_Rows == null)
				{
					m_Rows = new List<string[]>();
					string[] lines = Resources.Load<TextAsset>("Config/" + m_Name).text.Split('\n');
					for (int i = 1; i < lines.Length; i++)
					{
						string line = lines[i].Trim();
						if (line.Length > 0)
						{
							m_Rows.Add(line.Split(','));
						}
					}
				}
				return m_Rows;
			}
		}

		public string[] this[int id]
		{
			get { return Rows.Find(r => r[0] == id.ToString()); }
		}
	}
}
