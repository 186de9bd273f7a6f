/*
 * Base class for the data behind a main-game upgrade button. Its defaults are level 1, no name,
 * value 1, zero cost and zero progress, and subclasses override them.
 */
using System;
using UnityEngine;

namespace SydaTia.Game
{
    public class MainGameButtonData
    {
        protected int m_Level = 1;
        public MainGameButtonData()
        {
            // SetLevel is virtual, so a subclass override runs here, before that subclass's own
            // constructor body.
            SetLevel();
        }
        public virtual void SetLevel()
        {
        }

        public virtual string GetName()
        {
            return string.Empty;
        }

        public int GetLevel()
        {
            return m_Level;
        }
        
        public virtual double GetValue()
        {
            return 1;
        }

        public virtual double GetUpgradeCost()
        {
            return 0;
        }

        public virtual float GetBigUpgradeProgress()
        {
            return 0;
        }

        /// <summary>
        /// Fraction from the last milestone below m_Level to the next at or above it (scanned up to
        /// 1500, else fallback), as the siblings' GetBigUpgradeProgress computes it.
        /// </summary>
        protected float GetMilestoneProgress(Func<int, bool> isBigUpdate, int fallback)
        {
            int lastLevel = 1;
            int nextLevel = fallback;
            // The loop stops above level 2, so level 1 is never found and stays the default. For
            // example, milestones at 10 and 20 with level 15 give (15-10)/(20-10) = 0.5.
            for (int i = m_Level - 1; i > 1; i--)
            {
                if (isBigUpdate(i)) { lastLevel = i; break; }
            }
            for (int i = m_Level; i <= 1500; i++)
            {
                if (isBigUpdate(i)) { nextLevel = i; break; }
            }
            // At a milestone level the forward scan returns the level itself, so the progress is
            // 1.
            return (float)(m_Level - lastLevel) / (float)(nextLevel - lastLevel);
        }
    }
}
