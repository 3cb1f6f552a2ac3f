/*
 * Food and power-up tiles that sit on the board, spin, and are consumed either by the player's
 * head or by a replicator. The constructor either registers a food item in the shared Foods list
 * or rolls a random power-up type that widens with the wave number. Eating goes through DoDamage
 * (player) or DamageClean (replicator). Both set b_Eaten, which switches Update from normal
 * stepping to a grow-and-burst animation that flags the pickup for removal once.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using JalvaLin;

namespace Octopede
{
	/* A pickup that the player or a replicator can eat */
	public sealed class E_Pickup : Enemy
	{
		/// <summary>
		/// Added to the pawn rotation on every active Update, so the spin rate follows the frame
		/// rate rather than elapsed time.
		/// </summary>
		private const float f_RotationSpeed = 0.01f;

		#region Fields
		/// <summary>
		/// Shared list of uneaten food pickups that replicators scan for targets. Entries are added
		/// only by the food constructor and removed in DoDamage's Food case or in DamageClean.
		/// </summary>
		public static List<E_Pickup> Foods = new List<E_Pickup>();

		private PickupType Type;
		/// <summary>
		/// Once true it never resets, and it keeps CheckHeadCollision from consuming the same
		/// pickup twice during the burst animation.
		/// </summary>
		private bool b_Eaten = false;

		/// <summary>
		/// The replicator that has claimed this food. Both consume paths clear that replicator's
		/// Food link so it picks a new target next step.
		/// </summary>
		public E_Replicator Chaser
		{
			get;
			set;
		}
		#endregion

		#region Constructor
		public E_Pickup(int x, int y, bool food)
			: base(x, y)
		{
			f_Depth = 0.5f;
			i_StepsUntilActive = 6;
			Pawn.Scale = 0.5f;

			if (!food)
			{
				// The roll range grows with the wave: wave 12 gives 5, wave 26 gives 8. Later
				// entries after the food type only become reachable as the wave rises.
				int range = 3;
				if (OctopedeGame.Instance.Wave > 10)
					range += 2; // trap, boost
				if (OctopedeGame.Instance.Wave > 15)
					range++; //gun
				if (OctopedeGame.Instance.Wave > 20)
					range++; // health
				if (OctopedeGame.Instance.Wave > 25)
					range++; // bomb
				Type = (PickupType)Helper.GetRandomInt(0, range);
				// Shifts every roll by one so a random pickup can never come out as food.
				Type += 1; // Skip the food type

				// Make glitch less frequent
				if (Helper.GetRandomInt(0, 25) == 0)
					Type = PickupType.Glitch;

				// Make nuke not available to trial
				if (Type == PickupType.Nuke && Guide.IsTrialMode)
					Type = PickupType.Gun;

				// Set texture and show tutorial
				switch (Type)
				{
					case PickupType.Gun:
						Pawn.SetTexture("sprites//pickup_gun");
						OctopedeGame.Instance.ShowTutorial("pickup");
						break;
					case PickupType.Trap:
						Pawn.SetTexture("sprites//pickup_trap");
						OctopedeGame.Instance.ShowTutorial("pickup");
						break;
					case PickupType.Quickstep:
						Pawn.SetTexture("sprites//pickup_boost");
						OctopedeGame.Instance.ShowTutorial("pickup");
						break;
					case PickupType.Health:
						Pawn.SetTexture("sprites//pickup_health");
						OctopedeGame.Instance.ShowTutorial("loot");
						break;
					case PickupType.Nuke:
						Pawn.SetTexture("sprites//power_nuke");
						OctopedeGame.Instance.ShowTutorial("powers");
						break;
					case PickupType.Shredder:
						Pawn.SetTexture("sprites//power_shredder");
						OctopedeGame.Instance.ShowTutorial("powers");
						break;
					case PickupType.Missile:
						Pawn.SetTexture("sprites//power_missile");
						OctopedeGame.Instance.ShowTutorial("powers");
						break;
					case PickupType.Glitch:
						Pawn.SetTexture("sprites//pickup_glitch");
						OctopedeGame.Instance.ShowTutorial("loot");
						break;
					case PickupType.Bomb:
						Pawn.SetTexture("sprites//pickup_bomb");
						OctopedeGame.Instance.ShowTutorial("loot");
						break;
				}
			}
			else
			{
				// Food skips the random roll, so it never triggers a tutorial.
				Foods.Add(this);
				Pawn.SetTexture("sprites//pickup_food");
				Type = PickupType.Food;
			}
		}
		#endregion
		
		#region Movement and Behaviour
		/// <summary>
		/// Spins the pickup, and grows and bursts it once it has been eaten.
		/// </summary>
		public override void Update(GameTime gameTime)
		{ 
			if (Active)
				Pawn.Rotation += f_RotationSpeed;

			if (b_Eaten)
			{
				// Growth is time-based: starting from the constructor's 0.5 scale, passing 1.0
				// takes roughly 500 ms of game time.
				Pawn.Scale += gameTime.ElapsedGameTime.Milliseconds * 0.001f;
				// The Remove check makes the bit spray fire only once, even if Update runs again
				// before the pickup is culled.
				if (Pawn.Scale > 1.0f && !Remove)
				{
					Remove = true;
					Color colour = Color.LightGreen;
					if (Type == PickupType.Shredder || Type == PickupType.Missile || Type == PickupType.Nuke)
						colour = Color.Cyan;
					else if (Type == PickupType.Gun || Type == PickupType.Quickstep || Type == PickupType.Trap)
						colour = Color.Yellow;
					OctopedeGame.Instance.CreateBitSpray(Pawn.XCoord, Pawn.YCoord, colour, null);
				}
			}
			else
			{
				// Skipped while eaten, so a consumed pickup no longer steps.
				base.Update(gameTime);
			}
		}
		#endregion
		#region Attack the Player/Head
		/// <summary>
		/// A player touching this enemy results in some points being added to the 
		/// game score and the enemy being 'destroyed'.
		/// </summary>
		public override void CheckHeadCollision()
		{
			if (OctopedeGame.Instance.Player.Pawn.SamePositionAs(Pawn) && !b_Eaten)
			{
				DoDamage(1);
			}
		}
		#endregion

		/// <summary>
		/// Consume path used by a replicator: it marks the pickup eaten and unlinks it like
		/// DoDamage, but plays no sound, lights or reward.
		/// </summary>
		public void DamageClean()
		{
			Active = false;
			b_Eaten = true;
			Pawn.Rotation = 0;
			Foods.Remove(this);
			if (Chaser != null)
				if (Chaser.Food == this)
					Chaser.Food = null;
		}

		#region Damage and Destruction
		/// <summary>
		/// Deactivate and turn inactive so it doesn't draw anything.
		/// Add the appropriate amount of points to the game score.
		/// Turns on the outline.
		/// </summary>
		public override void DoDamage(int damage)
		{
			Active = false;
			b_Eaten = true;
			Pawn.Rotation = 0;

			// Power types (shredder, missile, nuke) keep cyan; the same three groups pick the
			// burst colour in Update.
			LightColour bcol = LightColour.Cyan;
			if (Type == PickupType.Food || Type == PickupType.Health || 
				Type == PickupType.Bomb || Type == PickupType.Glitch)
			{
				bcol = LightColour.Green;
			}
			else if (Type == PickupType.Gun || Type == PickupType.Trap || Type == PickupType.Quickstep)
			{
				bcol = LightColour.Yellow;
			}

			OctopedeBorder.ActivateLights(bcol, 1);

			switch (Type)
			{
				case PickupType.Food:
					Foods.Remove(this);
					Sound.PlaySound("pickup_food", null, false);
					OctopedeGame.Instance.AteFood();
					if (Chaser != null)
						if (Chaser.Food == this)
							Chaser.Food = null;
					break;
				case PickupType.Health:
					Sound.PlaySound("pickup_health", null, false);
					// Three calls give the three tail segments announced as "Tail +3".
					OctopedeGame.Instance.Player.AteFood();
					OctopedeGame.Instance.Player.AteFood();
					OctopedeGame.Instance.Player.AteFood();
					OctopedeGame.Instance.CreateScoreFloat(OctopedeGame.Instance.Board.CoordCentreScreenPosition(Pawn.XCoord + 1, Pawn.YCoord), "Tail +3", Color.Green, true);
					break;
				case PickupType.Bomb:
					Sound.PlaySound("pickup_bomb", null, false);
					OctopedeGame.Instance.CreateExplosion(Pawn.XCoord, Pawn.YCoord, 1, true, ExplosionSource.Other);
					break;
				case PickupType.Trap:
					// Only the floating text uses this count; integer halving turns 3 into 1 in
					// trial mode, and gun's 10 into 5. The amount granted depends solely on
					// AddAmmo with the type.
					int trapTest = 3;
					if (Guide.IsTrialMode)
						trapTest /= 2;
					Sound.PlaySound("pickup_trap", null, false);
					OctopedeGame.Instance.Player.AddAmmo(Type);
					OctopedeGame.Instance.CreateScoreFloat(OctopedeGame.Instance.Board.CoordCentreScreenPosition(Pawn.XCoord + 1, Pawn.YCoord), "Trap +" + trapTest, Color.Yellow, false);
					break;
				case PickupType.Quickstep:
					Sound.PlaySound("pickup_quickstep", null, false);
					int quickstepTest = 3;
					if (Guide.IsTrialMode)
						quickstepTest /= 2;
					OctopedeGame.Instance.CreateScoreFloat(OctopedeGame.Instance.Board.CoordCentreScreenPosition(Pawn.XCoord + 1, Pawn.YCoord), "Quickstep +" + quickstepTest, Color.Yellow, false);
					OctopedeGame.Instance.Player.AddAmmo(Type);
					break;
				case PickupType.Gun:
					Sound.PlaySound("pickup_gun", null, false);
					OctopedeGame.Instance.Player.AddAmmo(Type);
					int gunTest = 10;
					if (Guide.IsTrialMode)
						gunTest /= 2;
					OctopedeGame.Instance.CreateScoreFloat(OctopedeGame.Instance.Board.CoordCentreScreenPosition(Pawn.XCoord + 1, Pawn.YCoord), "Gun +" + gunTest, Color.Yellow, false);
					break;
				case PickupType.Shredder:
					Sound.PlaySound("pickup_spread", null, false);
					OctopedeGame.Instance.Player.AddAmmo(Type);
					OctopedeGame.Instance.CreateScoreFloat(OctopedeGame.Instance.Board.CoordCentreScreenPosition(Pawn.XCoord + 1, Pawn.YCoord), "Shredder", Color.Cyan, false);
					break;
				case PickupType.Missile:
					Sound.PlaySound("pickup_missile", null, false);
					OctopedeGame.Instance.CreateScoreFloat(OctopedeGame.Instance.Board.CoordCentreScreenPosition(Pawn.XCoord + 1, Pawn.YCoord), "Missile", Color.Cyan, false);
					OctopedeGame.Instance.Player.AddAmmo(Type);
					break;
				case PickupType.Nuke:
					Sound.PlaySound("pickup_nuke", null, false);
					OctopedeGame.Instance.CreateScoreFloat(OctopedeGame.Instance.Board.CoordCentreScreenPosition(Pawn.XCoord + 1, Pawn.YCoord), "Nuke", Color.Cyan, false);
					OctopedeGame.Instance.Player.AddAmmo(Type);
					break;
				case PickupType.Glitch:
					Sound.PlaySound("pickup_glitch", null, false);
					int gx;
					int gy;
					// If no safe cell is found the glitch still plays its sound but leaves the
					// player where they are.
					if (OctopedeGame.Instance.GetSafeSpawnCoordinates(out gx, out gy))
					{
						OctopedeGame.Instance.Player.Pawn.SetPosition(gx, gy);
						OctopedeGame.Instance.CreateExplosion(gx, gy, 1, true, ExplosionSource.Other);
					}
					break;
			}
		}
		#endregion

		#region Spawn
		public override void Spawn()
		{
			// Rerolled on every spawn, after the fixed value of 3 that Reset sets.
			i_FoodBetween = Helper.GetRandomInt(1, 3);
			int x;
			int y;
			if (OctopedeGame.Instance.GetSafeSpawnCoordinates(out x, out y))
			{
				// Spawned pickups are always non-food; nothing is added when no safe coordinates
				// exist.
				OctopedeGame.Instance.Enemies.Add(new E_Pickup(x, y, false));
			}
		}
		#endregion

		#region Resetting
		public override void Reset()
		{
			i_FoodBetween = 3;
			base.Reset();
		}
		#endregion

	}
}
