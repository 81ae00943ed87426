/*
 * Scores arrows that hit a target. A trigger hit compares the arrow's vertical distance from the
 * target centre with ten ascending thresholds. The first threshold not exceeded sets the points,
 * picks a sound by band and reports to the GameController. Consecutive hits in the two innermost
 * bands raise a multiplier that any other hit or miss resets. A physical collision instead scores
 * by distance from the centre.
 */
using UnityEngine;
using System.Collections.Generic;

public class Target : MonoBehaviour {
	public AudioClip m_lowPointsAudioClip;
	public AudioClip m_midPointsAudioClip;
	public AudioClip m_highPointsAudioClip;

  private List<float> m_ranges = new List<float>();
  private int m_lastBullsEyeHit = 1;
  private GameController m_gameController;
  public GameObject m_plane;
  void Start() {
    m_ranges.Add(0.06765747f);
    m_ranges.Add(0.1234669f);
    m_ranges.Add(0.1902494f);
    m_ranges.Add(0.2489849f);
    m_ranges.Add(0.3103426f);
    m_ranges.Add(0.3706331f);
    m_ranges.Add(0.4337345f);
    m_ranges.Add(0.4968358f);
    m_ranges.Add(0.5635635f);
    m_ranges.Add(0.6331772f);


		m_gameController = GameObject.FindGameObjectWithTag("GameController").GetComponent<GameController>();
	}

	void OnTriggerEnter(Collider other) {
		if (other.tag == "Arrow") {
			other.GetComponent<Arrow>().StopMoving();

			bool bHitRing = false;
			float distanceBetween = Mathf.Abs(other.transform.position.y - transform.position.y);

			for(int i = 0; i < m_ranges.Count; i++) {
				if(distanceBetween <= m_ranges[i]) {					
					// Points count down from 10 at index 0 to 1 at index 9; for example, a
					// distance of 0.2 first fits index 3, giving 7 points and the mid clip.
					int points = m_ranges.Count - i;
					if(i == 0 || i == 1) {	// 10 points
						points = 10;
						// The first bull's-eye in a row raises the multiplier to 2, reports 1 and
						// scores 20; a second one reports 2 and scores 30.
						m_lastBullsEyeHit++;

						m_gameController.ArrowHitBullsEye(m_lastBullsEyeHit-1);

            if (SoundManager.IsSoundEnabled())
            {
              AudioSource.PlayClipAtPoint(m_highPointsAudioClip,
                                    new Vector3(0, 0, Camera.main.transform.position.z));
            }

					} else {	// not bulls eye
						m_lastBullsEyeHit = 1;
            if (i > 1 && i < 5)
            {
              if (SoundManager.IsSoundEnabled())
              {
                AudioSource.PlayClipAtPoint(m_midPointsAudioClip,
                                   new Vector3(0, 0, Camera.main.transform.position.z));
              }
						}
            else if (SoundManager.IsSoundEnabled())
            {
              AudioSource.PlayClipAtPoint(m_lowPointsAudioClip,
                                 new Vector3(0, 0, Camera.main.transform.position.z));
            }
					}
					bHitRing = true;
					m_gameController.ArrowHitIntoTarget(points*m_lastBullsEyeHit, transform.position);		
					break;
				}
			}

			if(bHitRing == false) {
				m_lastBullsEyeHit = 1;
				m_gameController.ArrowHitIntoTarget(0, transform.position);  // Miss, hit somewhere else on the target.
			}			
		}
	}

  void OnCollisionEnter(Collision collision)
  {  
      for (int i = 0; i < collision.contacts.Length; i++)
      {
          ContactPoint contact = collision.contacts[i]; //contact point    
          Debug.Log("contactPoint = " + contact.point.y + "   transform.position.y = " + transform.position.y);                      
          contact.otherCollider.rigidbody.useGravity = false;  //arrow no longer falls with gravity after collision
          contact.otherCollider.rigidbody.isKinematic = true;  //arrow no longer subject to outside forces after collision

          // Only the first contact is scored: 1.4 minus the distance, divided by 1.4, times 100,
          // so a distance of 0.35 gives 75.
          int points = (int)(((1.4f - Mathf.Abs(Vector3.Distance(contact.point, transform.position))) / 1.4f ) *100f );   

          m_gameController.ArrowHitIntoTarget(points, transform.position);   
        break;
      }
  }

}
