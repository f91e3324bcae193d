/*
 * Holds one row of the Task table as five integer and four string columns, filled by ReadRow from
 * a DataStreamReader. ReadRow uses the column map that the table loader builds from
 * GetFieldHeadIndex, and the values are read back through read-only properties. A column that is
 * never read leaves its string field null and its integer field 0.
 */
using System.Collections.Generic;
using Qarth;

namespace SydaTia.Game
{
	public class TDTask 
	{
		private string m_Task_name;
		private string m_Task_desc;
		private string m_Complete_condition;
		private string m_Comm_award;
		/// <summary>
		/// TDTaskTable keys rows by id, not task_id. Two rows may share a task_id, but a row that
		/// repeats an id is dropped.
		/// </summary>
		private EInt m_Id = 0;
		private EInt m_Task_id = 0;
		private EInt m_Task_type = 0;
		private EInt m_Task_subtype = 0;
		private EInt m_Accept_level = 0;
		
		public TDTask()
		{
		}

		public void Reset()
		{
		}

		public int id
		{
			get
			{
				return m_Id;
			}
		}
		
		public int task_id
		{
			get
			{
				return m_Task_id;
			}
		}
		
		public int task_type
		{
			get
			{
				return m_Task_type;
			}
		}
		
		public int task_subtype
		{
			get
			{
				return m_Task_subtype;
			}
		}
		
		public string task_name
		{
			get
			{
				return m_Task_name;
			}
		}
		
		public string task_desc
		{
			get
			{
				return m_Task_desc;
			}
		}
		
		public int accept_level
		{
			get
			{
				return m_Accept_level;
			}
		}
		
		public string complete_condition
		{
			get
			{
				return m_Complete_condition;
			}
		}
		
		public string comm_award
		{
			get
			{
				return m_Comm_award;
			}
		}
		
		public void ReadRow(DataStreamReader dataR, int[] filedIndex)
		{
			int iField = 0;
			// Each field position from MoreFieldOnRow is translated through filedIndex, and the
			// slot decides whether the value is read as an int or a string. The reads here must
			// therefore match the column types in the table.
			while ((iField = dataR.MoreFieldOnRow()) != -1)
			{
				switch (filedIndex[iField])
				{
					case 0:
						m_Id = dataR.ReadInt();
						break;
					case 1:
						m_Task_id = dataR.ReadInt();
						break;
					case 2:
						m_Task_type = dataR.ReadInt();
						break;
					case 3:
						m_Task_subtype = dataR.ReadInt();
						break;
					case 4:
						m_Task_name = dataR.ReadString();
						break;
					case 5:
						m_Task_desc = dataR.ReadString();
						break;
					case 6:
						m_Accept_level = dataR.ReadInt();
						break;
					case 7:
						m_Complete_condition = dataR.ReadString();
						break;
					case 8:
						m_Comm_award = dataR.ReadString();
						break;
					default:
						break;
				}
			}
		}
		
		public static Dictionary<string, int> GetFieldHeadIndex()
		{
			Dictionary<string, int> _index = new Dictionary<string, int>(9);
			// Slot numbers must stay in step with the case labels in ReadRow, since a slot without
			// a case is never stored.
			_index.Add("Id", 0);
			_index.Add("Task_id", 1);
			_index.Add("Task_type", 2);
			_index.Add("Task_subtype", 3);
			_index.Add("Task_name", 4);
			_index.Add("Task_desc", 5);
			_index.Add("Accept_level", 6);
			_index.Add("Complete_condition", 7);
			_index.Add("Comm_award", 8);
			return _index;
		}
	}	
}
