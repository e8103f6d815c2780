/*
 * Decides when to ask for a review. Each user-data init raises a persisted boot count, and once
 * the count reaches maxGameBootCount the review modal group is shown and the count restarts.
 * Recording the app version through OnReview marks the game reviewed, after which nothing is
 * counted or shown.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Analytics;

public class ReviewHandler : MonoBehaviour
{
	private int _machineUseCounter = 0;
	public bool willCheckMachineUse = false;
	public int maxMachineUseCount = 20;

	public int maxGameBootCount = 5;
	public bool willCheckGameBoot = true;

	// Monobehavior Methods ------------------------------------------------------------
	void Awake()
	{
		EventManager.Instance.AddListener<OnExitGameMachineEvent>(OnExitGameMachine);
		EventManager.Instance.AddListener<OnSyncManagerInitEvent>(OnInitUserData);
	}

	void OnDestroy()
	{
		EventManager.Instance.RemoveListener<OnExitGameMachineEvent>(OnExitGameMachine);
		EventManager.Instance.RemoveListener<OnSyncManagerInitEvent>(OnInitUserData);
	}

	void OnInitUserData(OnSyncManagerInitEvent aEvent)
	{
		if (willCheckGameBoot && !HasReviewedGame())
		{
			// With the default maximum of 5, a count of 4 becomes 5 here, 5 >= 5 shows the modal,
			// and the count resets to 0.
			AccountManager.Instance.SaveData.BootCount += 1;
			CheckReviewNag();
		}
	}

	bool HasReviewedGame()
	{
		return AccountManager.Instance.SaveData.ReviewedVersion != string.Empty;
	}

	// Custom Methods ---------------------------------------------------------
	public void ResetCounter()
	{
		if (!HasReviewedGame())
		{
			_machineUseCounter = 0;
			ResetBootCounter ();
		}
	}

	void ResetBootCounter()
	{
		AccountManager.Instance.SaveData.BootCount = 0;
	}

	public void OnReview()
	{
		AccountManager.Instance.SaveData.ReviewedVersion = Application.version;
	}

	void OnExitGameMachine(OnExitGameMachineEvent exit)
	{
		if (willCheckMachineUse && !HasReviewedGame())
		{
			// CheckReviewNag reads only BootCount, not this counter.
			_machineUseCounter ++;
			CheckReviewNag ();
		}
	}

	void CheckReviewNag()
	{
		if (HasReviewedGame())
		{
			return;
		}

		if (AccountManager.Instance.SaveData.BootCount >= maxGameBootCount)
		{
			Grid.modalManager.ShowModal(ModalGroupType.Review);
			ResetBootCounter ();
		}
	}
}
