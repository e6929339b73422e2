/*
 * Scans a circle around the radar image for IScare workers that can be scared right now. It turns
 * toward the first one found and plays the attack animation. When the animation reaches a set
 * fraction, it launches one bullet that homes onto that worker and scares it on arrival. The
 * attack loop waits while the flight coroutine's handle is non-null, and the flight clears the
 * handle when it ends, so at most one bullet is in the air. The radar sprite is scaled to the
 * attack radius and shown only while the mouse is over the interactable object.
 */
using System.Collections;
using Interactable;
using UnityEngine;

namespace game
{
    public class CamelAngry : CharacterController
    {

       public InteractableObject InteractableObject;
       public GameObject Bullet;
       public float SearchTimeout = 0.1f;
       public float AttackRadius = 2.5f;
       public float AttackAnimationAttackMark = 0.5f;
       public float BulletSpeed = 10f;

       private CUnitController _uc;
       private Coroutine _attackCoroutine;
       private Coroutine _bulletFlyCoroutine;
       private SpriteRenderer _radarImage;
       private Vector3 _bulletInitialPos;


        private void Start()
        {
          // OnValidate runs first so that _radarImage is found and sized before MouseExit and the
          // attack loop use it.
          OnValidate();
          _uc = CLevelController.Instance.GetUnitController();
          _attackCoroutine = StartCoroutine(AttackCoroutine());
          Bullet.SetActive(false);
          // This is the bullet's local resting spot; each flight puts the bullet back here
          // afterwards.
          _bulletInitialPos = Bullet.transform.localPosition;
          MouseExit();
          InteractableObject.MouseEvents.OnMouseEnterInteraction.AddListener(MouseEnter);
          InteractableObject.MouseEvents.OnMouseExitInteraction.AddListener(MouseExit);
          StartRotation = Quaternion.Euler(0f, -90f, 35.7f);
        }

       public void StopAttackCoroutine()
       {
          // This stops only the scan/attack loop. A bullet already in flight keeps going and still
          // calls ScareMe on its target.
          if (_attackCoroutine != null)
          {
             StopCoroutine(_attackCoroutine);
          }
       }
       
       private IEnumerator AttackCoroutine()
        {
           // One WaitForSeconds instance is reused for every idle poll instead of allocating one
           // per loop.
           WaitForSeconds searchTimeout = new WaitForSeconds(SearchTimeout);
           while (true)
           {
              var target = _uc.GetWorkersInZoneWithInterface<IScare>(_radarImage.transform.position, AttackRadius)
                 .Find(w=>w.CanBeScared());
              // The loop also waits while the previous bullet is still flying, so no second bullet
              // is launched before the first one lands.
              if (target == null || _bulletFlyCoroutine != null)
              {
                 yield return searchTimeout;
                 continue;
              }
              
              SetDirection((target as IWorker).transform.position);
              Animator.Play("attack");
              // Waiting one frame lets the animator enter the attack state before its normalized
              // time is read.
              yield return null;
              
              // normalizedTime runs from 0 to 1 over one play of the clip. With
              // AttackAnimationAttackMark 0.5, the bullet leaves halfway through the attack clip.
              while (Animator.GetCurrentAnimatorStateInfo(0).normalizedTime < AttackAnimationAttackMark)
                 yield return null;
              _bulletFlyCoroutine = StartCoroutine(BulletFlyCoroutine(target));
              
              Animator.Play("idle");
           }
        }

       private IEnumerator BulletFlyCoroutine(IScare target)
       {
          Bullet.gameObject.SetActive(true);
          var targetPos = (target as IWorker).CharacterController.transform.position;
          float timePassed = 0;
          var bulletPos = Bullet.transform.position;
          // Flight time is fixed at launch from the starting distance. For example, 5 units at
          // BulletSpeed 10 gives 0.5 s. The lerp end point is read from the target every frame, so
          // the bullet follows a moving worker but still arrives within that time.
          float flyTime = Vector3.Distance(bulletPos, targetPos) / BulletSpeed;
          while (timePassed < flyTime)
          {
             Bullet.transform.position = Vector3.Lerp(bulletPos,
                (target as IWorker).CharacterController.transform.position, timePassed / flyTime);
             timePassed += Time.deltaTime;
             yield return null;
          }
          
          // The bullet is hidden and returned to its resting spot before ScareMe. The handle is
          // cleared last, which lets the attack loop pick a new target.
          Bullet.gameObject.SetActive(false);
          Bullet.transform.localPosition = _bulletInitialPos;
          
          target.ScareMe();

          _bulletFlyCoroutine = null;
       }

       private void OnValidate()
       {
          // Scales the radar so the sprite's world size equals the attack diameter. A sprite 1
          // unit wide with AttackRadius 2.5 gets an x scale of 5. Without a sprite, the scale is
          // left unchanged.
          _radarImage = transform.Find("radar_image").gameObject.GetComponent<SpriteRenderer>();
          if (_radarImage.sprite == null)
          {
             return;
          }

          _radarImage.transform.localScale = new Vector3(
             2 * AttackRadius / _radarImage.sprite.bounds.size.x,
             2 * AttackRadius / _radarImage.sprite.bounds.size.y,
             1);
       }
       
       private void MouseEnter()
       {
          _radarImage.gameObject.SetActive(true);
       }

       private void MouseExit()
       {
          _radarImage.gameObject.SetActive(false);
       }
    }
}
