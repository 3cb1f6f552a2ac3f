using System.Collections.Generic;
using Microsoft.Xna.Framework;
using JalvaLin;
using JalvaLin.Menu;

namespace Octopede.Menu
{
	/// <summary>
	/// A container class used to combine the refactored stat items
	/// into a subpage in the main menu structure
	/// </summary>
	public class ScoresPage : MenuPage
	{
		#region Constructor
		public ScoresPage(MenuPage owner)
			: base(owner)
		{
			AddItems();
			// The owner is hidden while this page is open, and ExitThisPage restores it.
			owner.AlwaysDrawSelf = false;
		}

		public override void ExitThisPage()
		{
			mp_Owner.AlwaysDrawSelf = true;
			base.ExitThisPage();
		}
		#endregion

		/// <summary>
		/// Builds the items on this page
		/// </summary>
		public void AddItems()
		{
			// The list is cleared first so that rebuilding never duplicates items.
			list_Items.Clear();
			Vector2 vPosition = v2_MenuPosition;
			// Steps back one offset so the first "+=" places the first block at v2_MenuPosition.
			vPosition -= ItemOffset;

			List<OctoStat> stats = OctopedeSkeleton.Stats;
			List<string> headers = new List<string>();
			// Collects distinct categories in first-seen order from OctopedeSkeleton.Stats.
			foreach (OctoStat s in stats)
			{
				bool bNewHeader = true;
				foreach (string sName in headers)
				{
					if (sName == s.Category)
					{
						bNewHeader = false;
						break;
					}
				}
				if (bNewHeader)
					headers.Add(s.Category);
			}

			foreach (string sHeader in headers)
			{
				List<string> names = new List<string>();
				List<string> values = new List<string>();

				foreach (OctoStat s in stats)
				{
					if (s.Category == sHeader)
					{
						names.Add(s.Name);

						if (s.Reference == "octo_data" || s.Category == "High Scores") // High scores are stored as raw values
						{
							values.Add(Score.ScoreValueAsBytes((float)s.Value, false));
						}
						else if (s.Reference == "game_longesttime" || 
							s.Reference == "game_totaltime")
						{
							values.Add(Helper.SecondsToTime(s.Value));
						}
						else
							values.Add(s.Value.ToString());
					}
				}

				// Null for current values, so only the stored best values show here.
				list_Items.Add(new MI_OStats(this, vPosition += ItemOffset,
					sHeader, names, null, values));
			}

			list_Items.Add(new MI_Back(this, vPosition += ItemOffset));
		}
	}
}
