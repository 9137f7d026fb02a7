/*
 * Scales a legacy particle emitter to the character size and keeps it emitting only while play is
 * running or a level is starting.
 */
using UnityEngine;

public class PauseParticle : MonoBehaviour {
	#region private	
    private ParticleEmitter _emitter;
    #endregion

	public void Awake(){
        _emitter = GetComponent<ParticleEmitter>();
        // Without an emitter, the component removes itself so Update never reads a null _emitter.
        if (_emitter == null)
        {
            Destroy(this);
            return;
        }
        _emitter.minSize *= CONST.CHARACTER_SIZE_MULTIPLIER;
        _emitter.maxSize *= CONST.CHARACTER_SIZE_MULTIPLIER;
        _emitter.minEnergy *= CONST.CHARACTER_SIZE_MULTIPLIER;
        _emitter.rndVelocity *= CONST.CHARACTER_SIZE_MULTIPLIER;
	}
	
	public void Update(){
        // The emitter runs unless the game is paused, but it also runs during level start even
        // when paused.
        _emitter.enabled = (!GameLogic.isPause || GameLogic.isStartingLevel);
    }
}
