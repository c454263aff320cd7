/*
 * Turns device tilt into a liquid surface for the attached Drink and drains volume when that
 * surface spills past the screen edge. Each frame, Update reads the accelerometer and eases its
 * direction toward a target. GetDisplacementForDirection then finds how far the surface sits from
 * the screen centre for the current Volume, and the result is passed to Drink.SetCoordinate.
 * DrinkCalculator.OutFlow decides whether liquid leaves through the corner chosen by
 * GetCornerForDirection. Fill and its coroutine raise Volume back to Drink.FillVolume, and the
 * Volume setter raises DrinkEmptyed once the volume drops to zero.
 */
using System;

using Model;

using UnityEngine;

[RequireComponent(typeof(Drink))]
public class DrinkController : MonoBehaviour {
  [Range(0f, 360f)] [SerializeField] private float _angle;
  [SerializeField] private AudioSource _fillAudioSource;
  [SerializeField] private AudioSource _spillAudioSource;
  /// <summary>
  /// Number of seconds over which FillEnumerator raises Volume from its current value to
  /// Drink.FillVolume.
  /// </summary>
  [SerializeField] private float _fillDuration = 0.3f;
  /// <summary>
  /// Multiplies the rate from DrinkCalculator.CalculateFlowRate, so 2 spills twice as fast.
  /// </summary>
  [SerializeField] private float _flowMultiplexer = 1f;
  /// <summary>
  /// Unit direction that the tilt input last settled on; _currentAccleration eases toward it every
  /// frame.
  /// </summary>
  private Vector2 _targetAccleration;
  private Vector2 _currentAccleration;

  private float _volume;

  public float Volume {
    get => _volume;
    private set {
      // The event fires only when the value changes to zero or below, so assigning 0 twice raises
      // DrinkEmptyed once.
      if (_volume != value) {
        _volume = value;
        if (_volume <= 0) {
          DrinkEmptyed?.Invoke(this);
        }
      }
    }
  }

  private Vector2 Direction =>
      Quaternion.AngleAxis(_angle, -Vector3.forward) * Vector3.up;

  /// <summary>
  /// The visible screen in world units, rebuilt from Camera.main on every access.
  /// </summary>
  private Rect Rect {
    get {
      var lowerLeft = Camera.main.ScreenToWorldPoint(Vector3.zero);
      var topRight = Camera.main.ScreenToWorldPoint(new Vector3(
        Screen.width, Screen.height));
      return new Rect(
        lowerLeft.x, lowerLeft.y, topRight.x - lowerLeft.x,
        topRight.y - lowerLeft.y);
    }
  }

  public Drink Drink => GetComponent<Drink>();


  public float MaxDisplacement {
    get {
      var lowerLeft = new Vector2(Rect.x, Rect.y);
      // Half the screen diagonal plus a small margin; a 10 by 20 world-unit screen gives about
      // 11.18 + 0.01.
      return (lowerLeft - Rect.center).magnitude + .01f;
    }
  }

  private bool _filling;

  public bool Filling {
    get => _filling;
    private set {
      // The fill sound starts only when filling turns on with sound enabled, and stops on every
      // other change if it is playing.
      if (_filling != value) {
        _filling = value;
        if (AudioManager.IsSoundEnable && value) {
          _fillAudioSource.Play();
        }
        else {
          if (_fillAudioSource.isPlaying) {
            _fillAudioSource.Stop();
          }
        }
      }
    }
  }

  public event Action<DrinkController> DrinkEmptyed;

  private void Awake() {
    // Starts with an upward surface sitting half the screen height below centre, which is the
    // bottom edge.
    Drink.SetCoordinate(new Coordinate {
      direction = Vector2.up,
      displacement = -Rect.height / 2f
    }, false);
  }

  private void Update() {
    // The negated accelerometer vector points opposite to gravity, so it gives the way "up" faces
    // for the liquid.
    var accleration = new Vector2(-Input.acceleration.x, -Input.acceleration.y);
    var directionChange = (accleration.normalized - _targetAccleration.normalized);
    // Changes of 0.03 or less in normalized direction are ignored, which filters sensor jitter.
    if (directionChange.magnitude > 0.03f) {
      if (Input.acceleration.magnitude > 1e-07f) {
        // A nearly zero x reading snaps the target straight up.
        _targetAccleration = Math.Abs(Input.acceleration.x) < 0.0005
            ? Vector2.up
            : (new Vector2(-Input.acceleration.x, -Input.acceleration.y)).normalized;
      }
    }
    // At 60 fps the blend factor is 12 × 1/60 = 0.2, so the current direction covers a fifth of
    // the remaining gap each frame.
    _currentAccleration = Vector2.Lerp(_currentAccleration, _targetAccleration, 12f * Time.deltaTime);

    var displacement = GetDisplacementForDirection(Volume, _currentAccleration);
    Drink.SetCoordinate(new Coordinate {
      direction = _currentAccleration,
      displacement = Mathf.Clamp(displacement, -MaxDisplacement, MaxDisplacement)
    }, true);
    if (Input.GetKeyDown(KeyCode.F)) {
      Fill();
    }

    // An empty drink skips the spill check, but its surface is still updated above.
    if (Volume <= 0) {
      return;
    }

    float pressure = -1;
    float exceedLength = -1;
    if (DrinkCalculator.OutFlow(Rect,
      Drink.TopLine, GetCornerForDirection(Drink.CurrentCoordinate.direction), out exceedLength,
      out pressure)) {
      
      var volumeToSub = DrinkCalculator.CalculateFlowRate(exceedLength, pressure) * _flowMultiplexer;
      // This works out to min(Volume, rate × deltaTime): with Volume 0.1 and 0.3 due this frame,
      // only 0.1 spills, so Volume never goes negative.
      var volumeSpill = Volume - Mathf.Clamp(Volume - volumeToSub * Time.deltaTime, 0, float.PositiveInfinity); 
      Volume -= volumeSpill;
      if (AudioManager.IsSoundEnable && !_spillAudioSource.isPlaying) {
        _spillAudioSource.Play();
        // Loudness is set only when the sound starts, scaled so a spill of 0.4 or more in that
        // frame plays at full volume.
        _spillAudioSource.volume = Mathf.Lerp(0, 1f, volumeSpill / 0.4f);
      }
    }
    else {
      if (_spillAudioSource.isPlaying) {
        _spillAudioSource.Stop();
      }
    }
  }

  public void Fill() {
    // Prevents a second fill coroutine while one is running.
    if (Filling) {
      return;
    }

    StartCoroutine(FillEnumerator());
  }

  private System.Collections.IEnumerator FillEnumerator() {
    if (!Filling) {
      Filling = true;
      // With FillVolume 1 and a duration of 0.3 s the rate is about 3.33 per second; the clamp
      // stops Volume at FillVolume.
      var speed = Drink.FillVolume / _fillDuration;
      var timeElasped = 0f;
      while (timeElasped < _fillDuration) {
        Volume = Mathf.Clamp(Volume + speed * Time.deltaTime, 0,
          Drink.FillVolume);
        timeElasped += Time.deltaTime;
        yield return null;
      }

      Filling = false;
    }
  }

  /// <summary>
  /// Works in the frame of the chosen corner. The direction is rotated by a multiple of -90° so
  /// that each corner can be measured like the lower-left one, and width and height are swapped for
  /// the quarter-turn cases. The corner's distance to a line through the screen centre is then
  /// subtracted, which turns the result into a displacement measured from the centre.
  /// </summary>
  float GetDisplacementForDirection(float volume, Vector2 direction) {
    var corner = GetCornerForDirection(direction);
    switch (corner) {
      case Corner.LowerLeft:
        var surfaceFromCorner1 = DrinkCalculator.GetDisplacementFromCornerWithAdjustment(volume, Rect.width, Rect.height, direction, 10);
           var centreFromCorner1 = new Line(direction).GetPerpendicularLine(Rect.center).GetDistanceToPoint(new Vector2(Rect.x, Rect.y));
           return  surfaceFromCorner1 - centreFromCorner1;
      case Corner.LowerRight:
        var rotatedDirection1 = Quaternion.AngleAxis(-90, Vector3.forward) * direction;
        var surfaceFromCorner2 = DrinkCalculator.GetDisplacementFromCornerWithAdjustment(volume, Rect.height, Rect.width, rotatedDirection1,10);
        var centreFromCorner2 = new Line(direction).GetPerpendicularLine(Rect.center).GetDistanceToPoint(new Vector2(Rect.x + Rect.width, Rect.y));
        return  surfaceFromCorner2 - centreFromCorner2;
      case Corner.TopRight:
        var rotatedDirection2 = Quaternion.AngleAxis(-180, Vector3.forward) * direction;
        var surfaceFromCorner3 = DrinkCalculator.GetDisplacementFromCornerWithAdjustment(volume, Rect.width, Rect.height, rotatedDirection2, 10);
        var centreFromCorner3 = new Line(direction).GetPerpendicularLine(Rect.center).GetDistanceToPoint(new Vector2(Rect.x + Rect.width, Rect.y+ Rect.height));
        return  surfaceFromCorner3 - centreFromCorner3;
      case Corner.TopLeft:
        var rotatedDirection3 = Quaternion.AngleAxis(-270, Vector3.forward) * direction;
        var surfaceFromCorner4 = DrinkCalculator.GetDisplacementFromCornerWithAdjustment(volume, Rect.height, Rect.width, rotatedDirection3, 10);
        var centreFromCorner4 =  new Line(direction).GetPerpendicularLine(Rect.center).GetDistanceToPoint(new Vector2(Rect.x , Rect.y+ Rect.height));
        return  surfaceFromCorner4 - centreFromCorner4;
      // GetCornerForDirection returns only the four corners handled above.
      default:
        return -1;
    }
  }

  Corner GetCornerForDirection(Vector2 direction) {
    // Signed angle from +x mapped into 0–360: (0,1) gives 90 and so LowerLeft, (-1,0) gives 180
    // and so LowerRight, and (0,-1) gives -90, which becomes 270 and so TopRight.
    var angle = (Vector3.Cross(Vector3.right, direction).z < 0 ? -1 : 1)
        * Vector3.Angle(Vector3.right, direction);
    angle = angle < 0 ? angle + 360 : angle;
    if (angle <= 90) {
      return Corner.LowerLeft;
    }
    else if (angle <= 180) {
      return Corner.LowerRight;
    }
    else if (angle <= 270) {
      return Corner.TopRight;
    }

    return Corner.TopLeft;
  }
}
