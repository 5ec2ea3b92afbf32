/*
 * Base for moving characters: it keeps a public speed and, in Awake, caches the object's
 * Transform, Rigidbody2D and SkeletonAnimation for subclasses.
 */
using UnityEngine;
using Spine.Unity;

public class Character : MonoBehaviour
{
  #region Fields

  public float _speed;
  protected Transform _transform;
  protected Rigidbody2D _rigidbody2D;
  protected SkeletonAnimation skeletonAnimation;
  #endregion

  #region Methods

  //Speed Methods
  public float speed{
    get{ return _speed; }
    set{ _speed = value; }
  }

  private void Awake(){
    _transform = transform;
    _rigidbody2D = _transform.GetComponent<Rigidbody2D>();
    skeletonAnimation = _transform.GetComponent<SkeletonAnimation>();
  }

  private void Start () {

  }
  #endregion
}
