/*
 * Instantiates each skill prefab in lskillcontentsPrefab as a child of this object at the local
 * origin and collects their eSkillBase components. Only after all are created and parented does it
 * call InitSkill on each, which moves every skill to its own vtOffset and starts its cast loop.
 */
using UnityEngine;
using System.Collections.Generic;

namespace braveLio
{	// For Skill Control
	public class eSkillControl : MonoBehaviour
	{	
		/// <summary>
		/// Prefab
		/// </summary>
		public List<eSkillBase> lskillcontentsPrefab;
		
		/// <summary>
		/// GameObject
		/// </summary>
		private List<GameObject>	lskillcontentsgo		= new List<GameObject>();
		
		/// <summary>
		/// The lskillcontents.
		/// </summary>
		private List<eSkillBase>	lskillcontents			= new List<eSkillBase>();
		
		// Use this for initialization
		void Start ()
		{
			lskillcontentsgo.Clear();
			lskillcontents.Clear();
			
			int iskillscount = lskillcontentsPrefab.Count;
			
			for(int i = 0; i < iskillscount; i++)
			{
				lskillcontentsgo.Add( (GameObject)GameObject.Instantiate(lskillcontentsPrefab[i].gameObject) );
				lskillcontentsgo[i].transform.parent = transform;
				lskillcontentsgo[i].transform.localPosition = Vector3.zero;
			}
			// Separate passes keep index i of lskillcontentsgo and lskillcontents on the same
			// instance.
			for(int i = 0; i < iskillscount; i++)
			{
				lskillcontents.Add( lskillcontentsgo[i].GetComponent<eSkillBase>() );
			}
			for(int i = 0; i < iskillscount; i++)
			{
				lskillcontents[i].InitSkill();
			}
		}
		
		// Update is called once per frame
		void Update ()
		{
	
		}
	}	// EOF
}
