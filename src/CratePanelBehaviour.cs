/*
 * Runs a post-game crate panel. Reset hides the button and both animation objects and writes the
 * crate coin count. Each SetDropAnim call shows the drop animation and checks whether it has
 * finished, then swaps it for the reveal object. The caller then polls UpdateReveal. Progress is
 * reported through stateDelegate, which may be unassigned.
 */
using UnityEngine;
using UnityEngine.UI;

	public class CratePanelBehaviour : MonoBehaviour {
	    public delegate void StateDelegate(PostGameStates state);
		private Button _crateButton;

	    private Animator _dropAnim;
	    private Animator _revealAnim;

	    private AnimatorStateInfo _dropAnimState;
	    private AnimatorStateInfo _revealAnimState;

	    private Image _boostImage;
	    private Text _countText;
	    public StateDelegate stateDelegate;

	    void Awake()
	    {
	        _dropAnim = transform.Find("ItemBox_Drop").GetComponent<Animator>();
	        _revealAnim = transform.Find("ItemBox_Reveal").GetComponent<Animator>();

	        _boostImage = transform.Find("ItemBox_Reveal/item").GetComponent<Image>();
	        _countText = transform.Find("ItemBox_Reveal/Text").GetComponent<Text>();

		    _dropAnimState = _dropAnim.GetCurrentAnimatorStateInfo(0);

		    _crateButton = transform.Find("CrateButton").GetComponent<Button>();
            _crateButton.gameObject.SetActive(false);
	        _dropAnim.gameObject.SetActive(false);
		}

	    void UpdateDrop()
	    {
            _dropAnimState = _dropAnim.GetCurrentAnimatorStateInfo(0);
	        // normalizedTime counts loops of the current state, so 1.5 means one and a half plays.
	        // Idle is sent before the swap and WaitForReveal after it.
	        if(_dropAnimState.normalizedTime >= 1.5f)
	        {
		        if (stateDelegate != null)
                    stateDelegate(PostGameStates.Idle);
	            _dropAnim.gameObject.SetActive(false);
		        _revealAnim.gameObject.SetActive(true);
		        if (stateDelegate != null)
                    stateDelegate(PostGameStates.WaitForReveal);
            }
	    }

	    public void UpdateReveal()
	    {
	        _revealAnimState = _revealAnim.GetCurrentAnimatorStateInfo(0);
	        // While the time stays at or past 1.0, each call plays both sounds and sends
	        // WaitForText again.
	        if (_revealAnimState.normalizedTime >= 1.0f)
	        {
	            SoundManager.Play("FinishCrateClick");
	            SoundManager.Play("FinishCrateOpen");
	            _revealAnim.StopPlayback();
	            if (stateDelegate != null)
	                stateDelegate(PostGameStates.WaitForText);
	        }
	    }

	    private void SetCrateCoins()
	    {
	        _countText.text = "x" + PickupManager.CoinCrateAmount();
	    }

        public void Reset()
	    {
	        // Reset can run before Awake. A null button means the references are not cached yet,
	        // so Awake is called directly.
	        if (_crateButton == null)
	        {
	            Awake();
	        }

	        _crateButton.gameObject.SetActive(false);
	        _revealAnim.gameObject.SetActive(false);
	        _dropAnim.gameObject.SetActive(false);
	        SetCrateCoins();
        }

		public void SetDropAnim()
	    {
	        // The activeSelf check means the drop sound and activation happen only on the first
	        // call after a Reset.
	        if (!_dropAnim.gameObject.activeSelf)
	        {
	            _dropAnim.gameObject.SetActive(true);
		        SoundManager.Play("FinishCrateDrop");
	        }
            UpdateDrop();
	    }
    }
