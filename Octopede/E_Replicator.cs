using Microsoft.Xna.Framework;
using JalvaLin;

namespace Octopede
{
	/* 
	 * Moves about the board looking for food.
	 * Copies itself after eating food.
	 */

	public sealed class E_Replicator : Enemy
	{
		/// <summary>
		/// How many steps the replicator stays on a food item before eating it
		/// </summary>
		private const int i_DelayAtFood = 20;

		#region Fields
		private bool b_GoingForPlayer = false;
		private int i_StepsOnFood = 0;

		/// <summary>
		/// Shared by all replicators: the constructor counts up, DoDamage counts down, and Reset
		/// sets the cap to 10.
		/// </summary>
		protected static int i_MaxActive = 0;
		protected static int i_NumActive = 0;

		private E_Pickup e_Food;
		public E_Pickup Food
		{
			get { return e_Food; }
			set { e_Food = value; }
		}
		private bool b_NewTarget = false;
		#endregion

		#region Constructor
		public E_Replicator(int x, int y) : base(x, y) 
		{
			Pawn.SetTexture("sprites//enemy_rep");
			i_NumActive++;
			HeadCollisionDamage = true;
			s_Name = "replicator";
		}
		#endregion
		
		#region Movement and Behaviour
		/// <summary>
		/// A standard step procedure that heads towards the chosen food item, or towards
		/// the player when no food item is free.
		/// </summary>
		protected override void Step(GameTime gameTime)
		{
			if (Active)
			{
				// Drop off the old food, grab a new target
				if (Food == null || Food.Remove || b_NewTarget)
					FindNewTarget();

				// Pick target coords
				int seekX = 0;
				int seekY = 0;
				if (b_GoingForPlayer)
				{
					seekX = OctopedeGame.Instance.Player.Pawn.XCoord;
					seekY = OctopedeGame.Instance.Player.Pawn.YCoord;
				}
				else if (Food != null)
				{
					seekX = Food.Pawn.XCoord;
					seekY = Food.Pawn.YCoord;
				}

				// Sort out the direction
				int changeX;
				// Each axis is reduced to -1, 0 or +1 toward the target.
				if (Pawn.XCoord > seekX)
					changeX = -1;
				else if (Pawn.XCoord < seekX)
					changeX = 1;
				else
					changeX = 0;

				int changeY;
				if (Pawn.YCoord > seekY)
					changeY = -1;
				else if (Pawn.YCoord < seekY)
					changeY = 1;
				else
					changeY = 0;
				
				SetDirectionFromCoordinates(changeX, changeY);
			}
			base.Step(gameTime);

			// See if Food is being eaten - needs to be after the step or the step causes duplication problems
			if (Food != null)
				if (Food.Active)
					if ((Pawn.SamePositionAs(Food.Pawn)))
					{
						// The replicator must stay on the food for i_DelayAtFood consecutive
						// steps; stepping off resets the count.
						i_StepsOnFood++;
						if (i_StepsOnFood >= i_DelayAtFood)
						{
							// Spawn a new replicator
							if (i_NumActive < i_MaxActive)
							{
								OctopedeGame.Instance.Enemies.Add(new E_Replicator(Pawn.XCoord, Pawn.YCoord));
							}
							// DamageClean clears Food, so the next step picks a new target, and a
							// fresh food replaces the one eaten.
							Food.DamageClean();
							OctopedeGame.Instance.SpawnFood();
						}
					}
					else
					{
						i_StepsOnFood = 0;
					}
		}

		/// <summary>
		/// Releases the current claim, then claims the first active, unclaimed food other than the
		/// current one; when none is left the replicator chases the player instead.
		/// </summary>
		private void FindNewTarget()
		{
			b_NewTarget = false;
			b_GoingForPlayer = false;

			// Drop the food
			if (Food != null)
				if (Food.Chaser == this)
					Food.Chaser = null;

			// Try to find another item not taken
			for (int i = 0; i < E_Pickup.Foods.Count; i++)
				if (E_Pickup.Foods[i].Active)
					if (E_Pickup.Foods[i].Chaser == null)
						if (E_Pickup.Foods[i] != Food)
						{
							E_Pickup.Foods[i].Chaser = this;
							Food = E_Pickup.Foods[i];
							return;
						}

			// None were available
			b_GoingForPlayer = true;
		}
		#endregion // Movement

		#region Damage
		/// <summary>
		/// Releasing the claim lets another replicator target this food.
		/// </summary>
		public override void DoDamage(int damage)
		{
			// Drop food item if carrying
			if (Food != null)
			{
				Food.Chaser = null;
				Food = null;
			}

			i_NumActive--;
			base.DoDamage(damage);
		}
		#endregion // Damage

		#region Direction Preferences
		/// <summary>
		/// Standard turning preferences
		/// </summary>
		/// <param name="choice"></param>
		/// <returns></returns>
		protected override Direction GetDirectionPreference_ForBottom(int choice)
		{
			return base.GetDirectionPreference_ForBottom(choice);
		}
		/// <summary>
		/// Standard turning preferences
		/// </summary>
		/// <param name="choice"></param>
		/// <returns></returns>
		protected override Direction GetDirectionPreference_ForLeft(int choice)
		{
			return base.GetDirectionPreference_ForLeft(choice);
		}
		/// <summary>
		/// Standard turning preferences
		/// </summary>
		/// <param name="choice"></param>
		/// <returns></returns>
		protected override Direction GetDirectionPreference_ForRight(int choice)
		{
			return base.GetDirectionPreference_ForRight(choice);
		}
		/// <summary>
		/// Standard turning preferences
		/// </summary>
		/// <param name="choice"></param>
		/// <returns></returns>
		protected override Direction GetDirectionPreference_ForTop(int choice)
		{
			return base.GetDirectionPreference_ForTop(choice);
		}
		#endregion

		#region Spawn
		public override void Spawn()
		{
			// Respects the cap shared by all replicators.
			if (i_NumActive >= i_MaxActive)
				return;
			int x;
			int y;
			if (OctopedeGame.Instance.GetSafeSpawnCoordinates(out x, out y))
			{
				OctopedeGame.Instance.Enemies.Add(new E_Replicator(x, y));
				OctopedeGame.Instance.ShowTutorial("replicator");
			}
		}
		#endregion

		#region Resetting
		public override void Reset()
		{
			i_MaxActive = 10;
			i_NumActive = 0;
			i_MinWave = 10;
			i_FoodBetween = 24;
			base.Reset();
		}
		#endregion
	}
}
