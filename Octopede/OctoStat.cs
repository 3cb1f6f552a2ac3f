/*
 * Holds one game statistic: a lookup key, a display name, the category it is grouped under, a
 * kind, and an integer value.
 */
using System;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;
using JalvaLin;

namespace Octopede
{
    public class OctoStat
    {
        /// <summary>
        /// MergeStats sums Counter values and keeps the larger Record value; HighScore entries are
        /// rebuilt instead of merged.
        /// </summary>
        public enum OctoStatType { Counter, Record, HighScore }

        /// <summary>
        /// This key is how stats are matched between lists and how they are updated by name.
        /// </summary>
        public string Reference;
        public string Name;
        public string Category;
        public OctoStatType Type;
        public int Value = 0;

        /// <summary>
        /// Allows an instance to be created with no arguments and filled in field by field.
        /// </summary>
        public OctoStat() { }

        public OctoStat(string reference, string name, string cat, OctoStatType type)
        {
            Reference = reference;
            Name = name;
            Type = type;
            Category = cat;
        }

        public override string ToString()
        {
            // Only the value becomes text; the name and category are left out.
            return Value.ToString();
        }
    }
}
