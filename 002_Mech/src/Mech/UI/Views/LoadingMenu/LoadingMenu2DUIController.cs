/*
 * Runs the loading popup. On enable it clears the progress display, shows a random tip, fades in,
 * and then polls LoadingStatus through a repeating task manager task. Once progress reaches the
 * completed value, it waits 1250 ms, fades out and destroys itself. Destroy does nothing until
 * that final step sets canDestroy, so the popup stays up while loading is still in progress.
 */
using System;
using System.Collections.Generic;
using Mech.UI.Localization;
using Toolbox.DependencyInjection;
using Toolbox.UI.Popup;
using Toolbox.Util;
using Toolbox.Util.Resources;
using UnityEngine;

namespace Mech.UI.Views.LoadingMenu
{
	public class LoadingMenu2DUIController : PopupController
	{
		private const float FADE_TIME_SECONDS = 0.33f;

		/** Controller will remain enabled this amount of ms after LoadingStatus reports COMPLETED_PROGRESS */
		private const long DELAY_AFTER_LOADING_COMPLETED_MS = 1250;

		[Inject]
		private TaskManager taskManager;

		public LoadingStatus LoadingStatus;
		public Action OnMenuLoaded;

		private bool canDestroy;

		public override string ViewFilePath { get { return "LoadingBar/LoadingMenu"; } }

		public override void Destroy()
		{
			if(canDestroy)
			{
				base.Destroy();
			}
		}

		protected override void OnEnabled()
		{
			UIView.SetLabel(LoadingMenu2DUIElement.prg_loading_bar, 0);
			UIView.SetLabel(LoadingMenu2DUIElement.lbl_loading_text, 0);

			LoadRandomTip();

			// OnMenuLoaded runs once the fade-in finishes, and it may be null.
			AnimateMenuFade(0f, 1f, OnMenuLoaded);

			taskManager.AddRepetableTask(UpdateLoadingStatus, 100, false);
		}


		private void LoadRandomTip()
		{
			string baseStr = "LOADING_SCREEN_TIP_{0}";

			//Find the number of tips in the enum
			int tipCount = 0;
			List<string> tips = new List<string>();

			string potentialEnumValue;
			// Probes LOADING_SCREEN_TIP_1, _2 and so on until a name is not defined in
			// LocalizedString. With tips 1 to 3 defined, the loop stops at 4, leaving tipCount at
			// 4 with three tips collected.
			while(Enum.IsDefined(typeof(LocalizedString), potentialEnumValue = string.Format(baseStr, ++tipCount))) 
			{
				tips.Add(potentialEnumValue);
			}

			if(tips.Count==0)
			{
				Debug.LogWarning("Found no tips to display!");
				UIView.SetLabel(LoadingMenu2DUIElement.lbl_tip, string.Empty);
				return;
			}	

			//Display a random tip
			LocalizedString localizableString = (LocalizedString)Enum.Parse(typeof(LocalizedString), tips[UnityEngine.Random.Range(0, tipCount-1)]);
			// The integer Random.Range above excludes its upper bound, so with tipCount 4 it picks
			// an index from 0 to 2, covering each collected tip.
			UIView.SetLabel(LoadingMenu2DUIElement.lbl_tip, localizableString);
		}

		/**
		 * Returns true if the task should be repeated. false when onComplete should be run and the task should stop repeating.
		 */
		private bool UpdateLoadingStatus()
		{
			// A missing LoadingStatus counts as 0 progress, so the bar stays empty and polling
			// continues.
			float progress = LoadingStatus == null ? 0 : LoadingStatus.Progress;
			// Completion needs the progress to equal COMPLETED_PROGRESS exactly.
			bool isLoadingCompleted =  progress == LoadingStatus.COMPLETED_PROGRESS;
			// Shown as a truncated whole percentage, so 0.456 displays 45.
			UIView.SetLabel(LoadingMenu2DUIElement.lbl_loading_text, (int)(progress*100));
			UIView.SetValue (LoadingMenu2DUIElement.prg_loading_bar, progress);

			if(isLoadingCompleted)
			{
				taskManager.AddTask(delegate {
					canDestroy = true;
					AnimateMenuFade(1f, 0f, Destroy );
				}, DELAY_AFTER_LOADING_COMPLETED_MS);
			}

			// Returning false on completion stops the repeating poll, so the delayed fade-out is
			// scheduled only once.
			return !isLoadingCompleted;
		}

		private void AnimateMenuFade(float from, float to, Action onFadeCompleted)
		{
			TweenAlpha fadeTweener = UITweener.Begin<TweenAlpha>(UIView.gameObject, FADE_TIME_SECONDS);
			fadeTweener.from = from;
			fadeTweener.to = to;

			// After the tween's duration (0.33 s, or 330 ms), the callback runs first and then the
			// alpha is pinned to the target value.
			taskManager.AddTask(() => {
				if(onFadeCompleted != null) onFadeCompleted();

				fadeTweener.alpha = to;
				UnityEngine.Object.Destroy(fadeTweener); //So it doesn't fade out on enable
			}, (int)(FADE_TIME_SECONDS*1000));
		}
	}
}
