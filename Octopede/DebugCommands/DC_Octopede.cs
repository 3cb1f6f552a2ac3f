/*
 * Registers the OCTO debug console command and its twenty targets, which grow the player's tail,
 * spawn enemies, give ammo and flash the border lights. Each target names OCTO as its parent and
 * has a keyword of its own. Its Run gets the argument text as s3 and returns true without setting
 * message. Spawn targets walk OctopedeGame.Instance.EnemySpawners and call Spawn on each spawner
 * of the wanted type. CORE and JUG instead call a static SpawnSelf, and only TAIL and LIGHT read
 * s3.
 */
using JalvaLin.DebugCommands;
using JalvaLin;

namespace Octopede.DebugCommands
{
    /// <summary>
    /// Parent command; the targets added to list_Targets are the keywords accepted after OCTO, and
    /// each target repeats OCTO in its own DebugCommand field.
    /// </summary>
    public class DC_Octopede : DebugCommand
    {
        public DC_Octopede()
        {
            Name = "OCTO";
            HiddenCommand = false;
            Help = "is used to access Octopede related commands";

            // Targets that grow the tail, cash the cache, flash lights or spawn an enemy type.
            list_Targets.Add(new DCT_Octo_Demo());
            list_Targets.Add(new DCT_Octo_AddTail());
            list_Targets.Add(new DCT_Octo_CashCache());
            list_Targets.Add(new DCT_Octo_LightFlash());
            list_Targets.Add(new DCT_Octo_Pickup());
            list_Targets.Add(new DCT_Octo_Quadguard());
            list_Targets.Add(new DCT_Octo_Core());
            list_Targets.Add(new DCT_Octo_Juggernaught());
            list_Targets.Add(new DCT_Octo_TailEater());
            list_Targets.Add(new DCT_Octo_Firewall());
            list_Targets.Add(new DCT_Octo_Injector());
            list_Targets.Add(new DCT_Octo_Sweeper());
            list_Targets.Add(new DCT_Octo_Replicator());
            list_Targets.Add(new DCT_Octo_Stalker());

            // Targets that each make one AddAmmo call of their PickupType per run.
            list_Targets.Add(new DCT_Octo_Gun());
            list_Targets.Add(new DCT_Octo_Trap());
            list_Targets.Add(new DCT_Octo_Quickstep());
            list_Targets.Add(new DCT_Octo_Nuke());
            list_Targets.Add(new DCT_Octo_Missile());
            list_Targets.Add(new DCT_Octo_Shredder());
        }
    }

    public class DCT_Octo_Demo : DebugCommandTarget
    {
        public DCT_Octo_Demo()
        {
            DebugCommand = "OCTO";
            Name = "DEMO";
            Help = "Set up a load of demo variables";
            HiddenCommand = false;
        }

        /// <summary>
        /// Builds a busy test state in one command; the argument is ignored.
        /// </summary>
        public override bool Run(string s3, ref string message)
        {
            // Twenty AteFood calls, the same as TAIL with an argument of 20.
            for (int i = 0; i < 20; i++)
            {
                OctopedeGame.Instance.Player.AteFood();
            }

            // Sweepers are skipped; every other spawner in the list, pickups included, spawns
            // once.
            foreach (Enemy item in OctopedeGame.Instance.EnemySpawners)
            {
                if (item is E_Sweeper)
                    continue;
                else
                    item.Spawn();
            }

            // Four Gun and four Trap calls, then two each of Quickstep and Shredder; no Nuke or
            // Missile ammo is given here.
            OctopedeGame.Instance.Player.AddAmmo(PickupType.Gun);
            OctopedeGame.Instance.Player.AddAmmo(PickupType.Gun);
            OctopedeGame.Instance.Player.AddAmmo(PickupType.Gun);
            OctopedeGame.Instance.Player.AddAmmo(PickupType.Gun);

            OctopedeGame.Instance.Player.AddAmmo(PickupType.Trap);
            OctopedeGame.Instance.Player.AddAmmo(PickupType.Trap);
            OctopedeGame.Instance.Player.AddAmmo(PickupType.Trap);
            OctopedeGame.Instance.Player.AddAmmo(PickupType.Trap);

            OctopedeGame.Instance.Player.AddAmmo(PickupType.Quickstep);
            OctopedeGame.Instance.Player.AddAmmo(PickupType.Quickstep);

            OctopedeGame.Instance.Player.AddAmmo(PickupType.Shredder);
            OctopedeGame.Instance.Player.AddAmmo(PickupType.Shredder);

            // Passes 5 as the second argument, where LIGHT passes 1.
            OctopedeBorder.ActivateLights(LightColour.Cyan, 5);
            return true;
        }
    }


    public class DCT_Octo_AddTail : DebugCommandTarget
    {
        public DCT_Octo_AddTail()
        {
            DebugCommand = "OCTO";
            Name = "TAIL";
            Help = "Add a specified ammount to the tail";
            HiddenCommand = false;
        }

        public override bool Run(string s3, ref string message)
        {
            // int.Parse throws on text that is not a whole number; a zero or negative count runs
            // the loop no times.
            int i_Count = int.Parse(s3);

            for (int i = 0; i < i_Count; i++)
            {
                OctopedeGame.Instance.Player.AteFood();
            }
            return true;
        }
    }

    public class DCT_Octo_CashCache : DebugCommandTarget
    {
        public DCT_Octo_CashCache()
        {
            DebugCommand = "OCTO";
            Name = "CASH";
            Help = "Cashes the cache";
            HiddenCommand = false;
        }

        public override bool Run(string s3, ref string message)
        {
            // Delegates straight to the player; the argument is not read.
            OctopedeGame.Instance.Player.CashCache();
            return true;
        }
    }

    public class DCT_Octo_LightFlash : DebugCommandTarget
    {
        public DCT_Octo_LightFlash()
        {
            DebugCommand = "OCTO";
            Name = "LIGHT";
            Help = "Makes the lights flash a specified colour (0 - 3)";
            HiddenCommand = false;
        }

        public override bool Run(string s3, ref string message)
        {
            // The parsed number is cast to LightColour as it stands; the help text lists 0 to 3 as
            // the values.
            int i_Flash = int.Parse(s3);
            OctopedeBorder.ActivateLights((LightColour)i_Flash, 1);
            return true;
        }
    }

    public class DCT_Octo_Pickup : DebugCommandTarget
    {
        public DCT_Octo_Pickup()
        {
            DebugCommand = "OCTO";
            Name = "PICKUP";
            Help = "Spawns a Pickup";
            HiddenCommand = false;
        }

        public override bool Run(string s3, ref string message)
        {
            // Spawn runs on every E_Pickup spawner found, so several spawners give several
            // pickups, and none found does nothing.
            foreach (Enemy item in OctopedeGame.Instance.EnemySpawners)
            {
                if (item is E_Pickup)
                    item.Spawn();
            }
            return true;
        }
    }

    public class DCT_Octo_Core : DebugCommandTarget
    {
        public DCT_Octo_Core()
        {
            DebugCommand = "OCTO";
            Name = "CORE";
            Help = "Spawns the core";
            HiddenCommand = false;
        }

        public override bool Run(string s3, ref string message)
        {
            // Spawns through a static method rather than through the EnemySpawners list.
            E_Core.SpawnSelf();
            return true;
        }
    }

    public class DCT_Octo_Juggernaught : DebugCommandTarget
    {
        public DCT_Octo_Juggernaught()
        {
            DebugCommand = "OCTO";
            Name = "JUG";
            Help = "Spawns the juggernaught";
            HiddenCommand = false;
        }

        public override bool Run(string s3, ref string message)
        {
            // Also spawns through a static method, like CORE.
            E_Juggernaught.SpawnSelf();
            return true;
        }
    }

    public class DCT_Octo_Injector : DebugCommandTarget
    {
        public DCT_Octo_Injector()
        {
            DebugCommand = "OCTO";
            Name = "INJECT";
            Help = "Spawns a Injector";
            HiddenCommand = false;
        }

        public override bool Run(string s3, ref string message)
        {
            // Same type-filtered walk as PICKUP, matching E_Injector spawners.
            foreach (Enemy item in OctopedeGame.Instance.EnemySpawners)
            {
                if (item is E_Injector)
                    item.Spawn();
            }
            return true;
        }
    }

    public class DCT_Octo_TailEater : DebugCommandTarget
    {
        public DCT_Octo_TailEater()
        {
            DebugCommand = "OCTO";
            Name = "TAILEATER";
            Help = "Spawns a Tail easter";
            HiddenCommand = false;
        }

        public override bool Run(string s3, ref string message)
        {
            // Same type-filtered walk, matching E_TailEater spawners.
            foreach (Enemy item in OctopedeGame.Instance.EnemySpawners)
            {
                if (item is E_TailEater)
                    item.Spawn();
            }
            return true;
        }
    }

    public class DCT_Octo_Quadguard : DebugCommandTarget
    {
        public DCT_Octo_Quadguard()
        {
            DebugCommand = "OCTO";
            Name = "QUADGUARD";
            Help = "Spawns a Quadguard";
            HiddenCommand = false;
        }

        public override bool Run(string s3, ref string message)
        {
            // Same type-filtered walk, matching E_QuadGuard spawners.
            foreach (Enemy item in OctopedeGame.Instance.EnemySpawners)
            {
                if (item is E_QuadGuard)
                    item.Spawn();
            }
            return true;
        }
    }

    public class DCT_Octo_Replicator : DebugCommandTarget
    {
        public DCT_Octo_Replicator()
        {
            DebugCommand = "OCTO";
            Name = "REP";
            Help = "Spawns a Replicator";
            HiddenCommand = false;
        }

        public override bool Run(string s3, ref string message)
        {
            // Same type-filtered walk, matching E_Replicator spawners.
            foreach (Enemy item in OctopedeGame.Instance.EnemySpawners)
            {
                if (item is E_Replicator)
                    item.Spawn();
            }
            return true;
        }
    }

    public class DCT_Octo_Firewall : DebugCommandTarget
    {
        public DCT_Octo_Firewall()
        {
            DebugCommand = "OCTO";
            Name = "FIREWALL";
            Help = "Spawns the next firewall";
            HiddenCommand = false;
        }

        public override bool Run(string s3, ref string message)
        {
            // Every E_Firewall spawner in the list is told to spawn, not just one.
            foreach (Enemy item in OctopedeGame.Instance.EnemySpawners)
            {
                if (item is E_Firewall)
                    item.Spawn();
            }
            return true;
        }
    }

    public class DCT_Octo_Sweeper : DebugCommandTarget
    {
        public DCT_Octo_Sweeper()
        {
            DebugCommand = "OCTO";
            Name = "SWEEPER";
            Help = "Spawns the sweeper";
            HiddenCommand = false;
        }

        public override bool Run(string s3, ref string message)
        {
            // The only target here that spawns sweepers, since DEMO skips them.
            foreach (Enemy item in OctopedeGame.Instance.EnemySpawners)
            {
                if (item is E_Sweeper)
                    item.Spawn();
            }
            return true;
        }
    }

    public class DCT_Octo_Stalker : DebugCommandTarget
    {
        public DCT_Octo_Stalker()
        {
            DebugCommand = "OCTO";
            Name = "STALKER";
            Help = "Spawns the stalker";
            HiddenCommand = false;
        }

        public override bool Run(string s3, ref string message)
        {
            // Same type-filtered walk, matching E_Stalker spawners.
            foreach (Enemy item in OctopedeGame.Instance.EnemySpawners)
            {
                if (item is E_Stalker)
                    item.Spawn();
            }
            return true;
        }
    }


    public class DCT_Octo_Gun : DebugCommandTarget
    {
        public DCT_Octo_Gun()
        {
            DebugCommand = "OCTO";
            Name = "GUN";
            Help = "Gives the player gun ammo";
            HiddenCommand = false;
        }

        public override bool Run(string s3, ref string message)
        {
            // One AddAmmo call per run; repeat the command for more.
            OctopedeGame.Instance.Player.AddAmmo(PickupType.Gun);
            return true;
        }
    }

    public class DCT_Octo_Quickstep : DebugCommandTarget
    {
        public DCT_Octo_Quickstep()
        {
            DebugCommand = "OCTO";
            Name = "QUICK";
            Help = "Gives the player quickstep ammo";
            HiddenCommand = false;
        }

        public override bool Run(string s3, ref string message)
        {
            OctopedeGame.Instance.Player.AddAmmo(PickupType.Quickstep);
            return true;
        }
    }

    public class DCT_Octo_Trap : DebugCommandTarget
    {
        public DCT_Octo_Trap()
        {
            DebugCommand = "OCTO";
            Name = "TRAP";
            Help = "Gives the player trap ammo";
            HiddenCommand = false;
        }

        public override bool Run(string s3, ref string message)
        {
            OctopedeGame.Instance.Player.AddAmmo(PickupType.Trap);
            return true;
        }
    }

    public class DCT_Octo_Nuke : DebugCommandTarget
    {
        public DCT_Octo_Nuke()
        {
            DebugCommand = "OCTO";
            Name = "NUKE";
            Help = "Gives the player nuke ammo";
            HiddenCommand = false;
        }

        public override bool Run(string s3, ref string message)
        {
            // Nuke ammo is given only by this target, since DEMO adds none.
            OctopedeGame.Instance.Player.AddAmmo(PickupType.Nuke);
            return true;
        }
    }

    public class DCT_Octo_Shredder : DebugCommandTarget
    {
        public DCT_Octo_Shredder()
        {
            DebugCommand = "OCTO";
            Name = "SHREDDER";
            Help = "Gives the player shredder ammo";
            HiddenCommand = false;
        }

        public override bool Run(string s3, ref string message)
        {
            OctopedeGame.Instance.Player.AddAmmo(PickupType.Shredder);
            return true;
        }
    }

    public class DCT_Octo_Missile : DebugCommandTarget
    {
        public DCT_Octo_Missile()
        {
            DebugCommand = "OCTO";
            Name = "MISSILE";
            Help = "Gives the player missile ammo";
            HiddenCommand = false;
        }

        public override bool Run(string s3, ref string message)
        {
            // Missile ammo is given only by this target, since DEMO adds none.
            OctopedeGame.Instance.Player.AddAmmo(PickupType.Missile);
            return true;
        }
    }
}
