/*
 * Shows a laser for a set time: a LineRenderer beam from the LaserGunfire child to a target point,
 * with the LaserHit marker at the end. Awake finds the three children and hides them. StartShoot
 * runs a single coroutine that shows them, waits, then hides them again.
 */
using UnityEngine;
using System.Collections;

public class ZombieLaser : MonoBehaviour
{
	Transform m_LaserGunfire;
	Transform m_LaserHit;
	LineRenderer m_LaserLineRenderer;
	
	void Awake()
	{
		m_LaserGunfire = transform.Find("LaserGunfire");
		m_LaserHit = transform.Find("LaserHit");
		m_LaserLineRenderer = transform.Find("LaserLine").GetComponent<LineRenderer>();
		SetLaserActive(false);
	}
	
	public void StartShoot(Vector3 taget, float duration)
	{
		// 停止已有射击
		if(m_ShootCor != null)
		{
			StopCoroutine(m_ShootCor);
			m_ShootCor = null;
			SetLaserActive(false);
		}
		
		m_ShootCor = StartCoroutine(ShootCoroutine(taget, duration));
	}
	
	Coroutine m_ShootCor;
	IEnumerator ShootCoroutine(Vector3 taget, float duration)
	{
		m_LaserHit.transform.position = taget;
		// The start point is read once, so the beam stays put if the gun moves while it is shown.
		m_LaserLineRenderer.SetPosition(0, m_LaserGunfire.position);
		m_LaserLineRenderer.SetPosition(1, taget);
		
		SetLaserActive(true);
		yield return new WaitForSeconds(duration);
		SetLaserActive(false);
		m_ShootCor = null;
	}
	
	void SetLaserActive(bool value)
	{
		m_LaserGunfire.gameObject.SetActive(value);
		m_LaserHit.gameObject.SetActive(value);
		m_LaserLineRenderer.enabled = value;
	}
}
