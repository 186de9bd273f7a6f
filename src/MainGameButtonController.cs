/*
 * Drives one upgrade button on the main game screen by pairing a MainGameButtonView with a
 * MainGameButtonData. The constructor stores both plus the click callback, then Init hooks up the
 * click, subscribes to two level-up events and draws the button. Refresh rereads the level and
 * redraws the texts and the milestone bar. RefreshBtnBg swaps the background when coin
 * affordability changes, and Release drops the event subscriptions.
 */
using System;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Qarth;

namespace SydaTia.Game
{
	public class MainGameButtonController : IEntityController
	{
        public MainGameButtonController(MainGameButtonView view, MainGameButtonData data, Action callback)
		{
			m_View = view;
			m_Data = data;
			m_OnBtnClickCallback = callback;
			Init();
		}

        private MainGameButtonData m_Data;
        private MainGameButtonView m_View;
		private Action m_OnBtnClickCallback;

		/// <summary>
		/// Starts true, so the first RefreshBtnBg changes the sprite only if the player cannot
		/// afford the upgrade.
		/// </summary>
		private bool m_CanUpgrade = true;

        public void Init()
        {
			// The lambda reads m_OnBtnClickCallback at click time, so a null callback given to the
			// constructor throws on click.
			m_View.Button.gameObject.GetComponent<ButtonClickStay>().clickAction = new Action(() => { m_OnBtnClickCallback(); });
			TSingleton<EventSystem>.S.Register(EventID.OnKnifeSpeedLevelUp, HandleEvent);
			TSingleton<EventSystem>.S.Register(EventID.OnFoodValueLevelUp, HandleEvent);
            Refresh();
			RefreshBtnBg();
			m_View.BigUpdateEffect.gameObject.SetActive(false);
        }

        private void HandleEvent(int key, params object[] args)
        {
            EventID id = (EventID)key;
            switch (id)
            {
				// Either level-up event updates this button's level text, whatever stat it shows.
				// SetLevel rereads from player data, so a button for an unrelated stat just
				// redraws its unchanged level.
				case EventID.OnFoodValueLevelUp:
				case EventID.OnKnifeSpeedLevelUp:
					m_Data.SetLevel();
					m_View.LevelText.text = m_Data.GetLevel().ToString();
					break;

            }
        }
        public void RefreshBtnBg()
        {
			bool canUpgrade = TSingleton<GameDataMgr>.S.GetPlayerInfoData().GetCoinNum() >= m_Data.GetUpgradeCost();
			// Work happens only when affordability flips. For example, coins rising from 90 to 110
			// against a cost of 100 switch to the enabled sprite and show the arrow.
			if (canUpgrade != m_CanUpgrade)
			{
				m_CanUpgrade = canUpgrade;
				string spriteName = m_CanUpgrade ? "main_btn" : "main_unable_button";
				m_View.BtnImage.sprite = TSingleton<SpriteLoader>.S.GetSpriteByName(spriteName);
				m_View.ArrowImage.gameObject.SetActive(m_CanUpgrade);
			}
			else
			{
				return;
			}

        }
		public void Refresh(bool IsUpdate = false)
		{
			m_Data.SetLevel();
			m_View.LevelText.text = m_Data.GetLevel().ToString();
			m_View.UpgradeCostText.text = StringHelper.MinifyFormat(m_Data.GetUpgradeCost());

            // The stat is identified by its localized name. Property5 appends a percent sign,
            // property6 multiplies by 100 first (0.25 gives 25), property2 doubles the value into
            // the name's format string, and the rest format the value unchanged.
            if (m_Data.GetName() == TDLanguageTable.Get("maingame_property5_name"))
            {
				m_View.ValueText.text = m_Data.GetName() + StringHelper.MinifyFormat(m_Data.GetValue()) + "%";
			}
			else if (m_Data.GetName() == TDLanguageTable.Get("maingame_property6_name"))
			{
				m_View.ValueText.text = m_Data.GetName() + StringHelper.MinifyFormat(m_Data.GetValue() * 100) + "%";
			}
			else if (m_Data.GetName() == TDLanguageTable.Get("maingame_property2_name"))
			{
				m_View.ValueText.text = string.Format(m_Data.GetName(), StringHelper.MinifyFormat(m_Data.GetValue() * 2.0f));
			}
			else
			{
				m_View.ValueText.text = string.Format(m_Data.GetName(), StringHelper.MinifyFormat(m_Data.GetValue()));
			}
			var value = m_Data.GetBigUpgradeProgress();
			m_View.ProgressBar.fillAmount = value;
			if (IsUpdate)
            {
				var star = m_View.ProgressStar;
				star.gameObject.SetActive(true);
				star.localScale = new Vector3(0, 0, 0);
				// Two yoyo loops grow the star to full size over 0.1 seconds and then shrink it
				// back to zero.
				star.DOScale(new Vector3(1.0f, 1.0f, 1.0f), 0.1f).SetLoops(2, DG.Tweening.LoopType.Yoyo);

				// The star's x position is 140 times the progress, for example 70 at half
				// progress.
				star.anchoredPosition = new Vector2(140 * value, 0);
				star.eulerAngles = new Vector3(0, 0, UnityEngine.Random.Range(0,180));

				// Progress of 1 means the current level is a milestone. The effect plays once and
				// is hidden again after one second.
				if (value >= 1f)
				{ 
					m_View.BigUpdateEffect.gameObject.SetActive(true);
                    m_View.BigUpdateEffect.AnimationState.SetAnimation(0, "animation", false);
					m_View.GetComponent<MonoBehaviour>().CallWithDelay(() => m_View.BigUpdateEffect.gameObject.SetActive(false), 1f);
				}
			}

		}
		/// <summary>
		/// Undoes the two registrations made in Init. Without it, the event system keeps calling
		/// this controller.
		/// </summary>
		public void Release()
        {
			TSingleton<EventSystem>.S.UnRegister(EventID.OnKnifeSpeedLevelUp, HandleEvent);
			TSingleton<EventSystem>.S.UnRegister(EventID.OnFoodValueLevelUp, HandleEvent);
        }

        public void Reset()
        {
        }

        public void Update()
        {
        }

        public double GetUpgradeCost()
        {
			return m_Data.GetUpgradeCost();
        }
    }
}
