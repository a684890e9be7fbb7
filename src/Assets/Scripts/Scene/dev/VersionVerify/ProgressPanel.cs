using UnityEngine;
using System.Collections.Generic;

// The start scene's loading panel: two lines of tips, the program and asset versions, and one progress bar
// over the loading steps the procedures announce (Init), each step counting equally; the step being run
// (SetCurrentLoading) moves the bar as its progress is reported.
public class ProgressPanel : MonoBehaviour
{
	public UILabel TipsLabel;
	public UILabel SubTipsLabel;
	public UILabel ProgramVersionLabel;
	public UILabel AssetVersionLabel;
	public UILabel ProgressLabel;
	public UIProgressBar ProgressBar;

	private List<StartLoadingTypes> mLoadings = new List<StartLoadingTypes>();
	private Dictionary<StartLoadingTypes, float> mProgress = new Dictionary<StartLoadingTypes, float>();
	private StartLoadingTypes mCurrentLoading = StartLoadingTypes.None;

	// the steps this run of the start scene goes through
	public void Init(List<StartLoadingTypes> loadings)
	{
		mLoadings = new List<StartLoadingTypes>(loadings);
		mProgress.Clear();
		mCurrentLoading = StartLoadingTypes.None;
		RefreshProgress();
	}

	public void SetTips(string tips, string subTips)
	{
		TipsLabel.text = tips;
		SubTipsLabel.text = subTips;
	}

	public void SetVersionInfo(string programVersion, string assetVersion)
	{
		ProgramVersionLabel.text = Singleton<LanguageWrapper>.Instance.ChangeStartText(StartTextType.ProgressPanel_1).Replace("$", programVersion);
		AssetVersionLabel.text = Singleton<LanguageWrapper>.Instance.ChangeStartText(StartTextType.ProgressPanel_2).Replace("$", assetVersion);
	}

	public void SetCurrentLoading(StartLoadingTypes loading)
	{
		mCurrentLoading = loading;
		mProgress[loading] = 0.0f;
		RefreshProgress();
	}

	public void UpdateCurrentLoadingProgress(float progress)
	{
		mProgress[mCurrentLoading] = Mathf.Clamp01(progress);
		RefreshProgress();
	}

	public void SetCurrentLoadingCompleted()
	{
		UpdateCurrentLoadingProgress(1.0f);
	}

	// all steps together; before the steps are known (or for a step outside them), the current step alone
	private float TotalProgress()
	{
		if (mLoadings.Count == 0 || !mLoadings.Contains(mCurrentLoading))
		{
			float current;
			mProgress.TryGetValue(mCurrentLoading, out current);
			return current;
		}

		float total = 0.0f;
		foreach (StartLoadingTypes loading in mLoadings)
		{
			float progress;
			if (mProgress.TryGetValue(loading, out progress))
			{
				total += progress;
			}
		}
		return total / mLoadings.Count;
	}

	private void RefreshProgress()
	{
		float progress = TotalProgress();
		ProgressBar.value = progress;
		ProgressLabel.text = Mathf.FloorToInt(progress * 100.0f) + "%";
	}
}
