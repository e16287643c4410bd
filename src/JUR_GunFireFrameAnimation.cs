/*
 * Plays a muzzle-flash flipbook on this object's MeshRenderer and on its first child's. Both
 * renderers are shown, their material texture steps through m_Textures at 0.02 s per frame, and
 * then both are hidden again.
 */
using UnityEngine;
using System.Collections;

public class JUR_GunFireFrameAnimation : MonoBehaviour {

	[SerializeField]private Texture2D[] m_Textures;

	private Coroutine m_ShootFireCor;
	private MeshRenderer[] m_Renders;

	void Awake()
	{
		m_Renders = new MeshRenderer[2];
		m_Renders[0] = GetComponent<MeshRenderer>();
		m_Renders[1] = transform.GetChild(0).GetComponent<MeshRenderer>();
	}

	public void StartPlayShootFire()
	{
		// Any flash still running is stopped first, so a new shot restarts the sequence from frame
		// 0 and only one coroutine ever sets the textures.
		if(m_ShootFireCor != null)
		{
			StopCoroutine(m_ShootFireCor);
			m_ShootFireCor = null;
		}
		m_ShootFireCor = StartCoroutine(ShootFire());
	}

	IEnumerator ShootFire()
	{
		for(int j = 0; j < m_Renders.Length; ++j)
		{
			m_Renders[j].enabled = true;	
		}

		// With 5 textures a flash lasts about 0.1 s, plus frame timing.
		for (int i = 0; i < m_Textures.Length; i++) {
			for(int j = 0; j < m_Renders.Length; ++j)
			{
				m_Renders[j].material.mainTexture = m_Textures[i];
			}
			yield return new WaitForSeconds(0.02f);
		}

		for(int j = 0; j < m_Renders.Length; ++j)
		{
			m_Renders[j].enabled = false;	
		}
		m_ShootFireCor = null;
	}
}
