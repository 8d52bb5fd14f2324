using UnityEngine;
using System.Collections;

// Controls the directional input preview arrow

[ArrowVisual]
public class SteeringArrow : MonoBehaviour {

    private Animator animator;

    // renderer of the input preview
    Renderer arrowRenderer;

    // optional color variations for acceleration feedback
    [SerializeField] Gradient m_accelerationColor = default(Gradient);

    // response range
    [SerializeField] float m_steerScale = 1;
    [SerializeField] float m_accelerationScale = 1;

    // response speed
    [SerializeField] float m_responsiveness = 4;

    Material arrowMaterial;
    VehicleController vehicleController;

    bool arrowDisabled = true;
    int turnHash;
    int speedHash;

    // input values
    PlayerInputBehaviour playerInput;

    // smoothed values actually displayed
    float displayedSteer;
    float displayedAcceleration;

    bool isVisible = false;
    bool isActive = false;

    // car controls
    PlayerState playerState;
    IVehicleInfo vehicleInfo;

    void Awake() {

        // detach from parent
        transform.parent = null;

        animator = GetComponent<Animator>();
        arrowRenderer = GetComponentInChildren<Renderer>();

        speedHash = Animator.StringToHash("speed");
        turnHash = Animator.StringToHash("turn");

        // Reading .material gives this renderer its own material instance, so the colour changes
        // below affect only this arrow.
        arrowMaterial = arrowRenderer.material;
        vehicleController = this.gameObject.GetComponent<VehicleController>(true);

        // Stays hidden until the coroutine finds the arrow enabled and the player in control.
        arrowRenderer.enabled = false;
    }

    void OnEnable() {
        EventBus.AddListener(GameEvent.RaceStarted, this.OnRaceStarted);
        EventBus.AddListener(ActorEventId.PlayerDied, this.OnPlayerDied);
        EventBus.AddListener(ArrowEventKind.ToggleArrow, this.ToggleArrow);
    }

    void OnDisable() {
        EventBus.RemoveListener(GameEvent.RaceStarted, this.OnRaceStarted);
        EventBus.RemoveListener(ActorEventId.PlayerDied, this.OnPlayerDied);
        EventBus.RemoveListener(ArrowEventKind.ToggleArrow, this.ToggleArrow);
    }

    void Start() {
        animator.Play("Blend Tree");

        LogArrowState();
    }

    void OnRaceStarted() {

        // start displaying input preview
        isActive = true;

        // Both casts return null if the controller does not implement the type. The coroutine then
        // throws on first use, because it reads these without a null check.
        vehicleInfo = PlayerManager.FirstPlayer.Controller.State as IVehicleInfo;
        playerState = PlayerManager.FirstPlayer.Controller.State as PlayerState;

        vehicleController.Attach(PlayerManager.FirstPlayer.Controller.ActiveRoot, false, false, true, false);

        // The coroutine is started by name, so renaming the method breaks this call silently. Each
        // RaceStarted event starts another loop while isActive is true.
        StartCoroutine("UpdateInputPreview");
    }
    void OnPlayerDied() {
        isActive = false;
    }

    // player's option to turn its own input preview off
    void ToggleArrow() {

        arrowDisabled = !arrowDisabled;

        // The listener is added again on every toggle while already registered from OnEnable.
        // OnDisable removes it only once.
        EventBus.AddListener(ArrowEventKind.ToggleArrow, this.ToggleArrow);

        LogArrowState();
    }

    void LogArrowState() {
        DebuggingOutput.AddOutput("ui_hudarrow", "UI [T]: Input arrow " + (arrowDisabled ? "disabled" : "enabled"));
    }

    // update input preview
    IEnumerator UpdateInputPreview() {
        playerInput = InputManager.FirstHandler;
        // This flag tracks whether the arrow is already hidden: turning it on clears it, so the hide
        // branch runs once when the player disables it. Starting with the disabled state means an
        // arrow that is already off is not hidden a second time.
        bool wasInputEnabled = arrowDisabled;

        while (isActive) {

            if (this.arrowDisabled) {

                if (wasInputEnabled == false) {

                    // turn off
                    arrowRenderer.enabled = false;
                    isVisible = false;

                    wasInputEnabled = true;
                }

            } else if (playerState.IsOperational && playerInput.IsGivingInput) {  // only display if there is plausible input w/ scaling

                if (isVisible == false) {

                    // turn on
                    arrowRenderer.enabled = true;
                    wasInputEnabled = false;

                    // ensure initial state
                    displayedSteer = vehicleInfo.SteerInput * m_steerScale;
                    displayedAcceleration = vehicleInfo.AccelerationInput * m_accelerationScale;

                    isVisible = true;
                }

                // Eases toward the target by Time.deltaTime * m_responsiveness per frame, e.g.
                // about 0.067 at 60 fps with a value of 4. A factor of 1 or more snaps straight to
                // the target.
                displayedAcceleration = Mathf.Lerp(displayedAcceleration, vehicleInfo.AccelerationInput * m_accelerationScale, Time.deltaTime * m_responsiveness);
                displayedSteer = Mathf.Lerp(displayedSteer, vehicleInfo.SteerInput * m_steerScale, Time.deltaTime * m_responsiveness);

                // Shifting by 0.5 puts zero acceleration at the middle of the gradient, mapping
                // -0.5..0.5 onto 0..1. Evaluate clamps values outside that range.
                arrowMaterial.color = m_accelerationColor.Evaluate(displayedAcceleration + 0.5f);

                // update animation
                animator.SetFloat(this.turnHash, displayedSteer);
                animator.SetFloat(this.speedHash, displayedAcceleration);

            } else if (isVisible) {
                arrowRenderer.enabled = false;
                isVisible = false;
            }
            yield return null;
        }

        // Runs once isActive turns false, for example when the player dies.
        arrowRenderer.enabled = false;
        isVisible = false;
    }
}
