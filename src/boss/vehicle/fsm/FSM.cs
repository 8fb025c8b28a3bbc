/*
 * Loads a vehicle boss's attack patterns and state machine from Boss.xml in the persistent data
 * folder, then picks patterns at run time. Load parses all APCPattern nodes before any APCBossFSM
 * node, because each state's PatternSet looks up pattern ids in the static patternList. Each
 * manager then walks the shared stateList. selectPattern advances the state when its repeat or
 * hit-point rule is met and returns a random pattern from it, and currentPattern re-reads that
 * choice.
 */
using UnityEngine;
using System.IO;
using System.Globalization;

using System.Xml.Serialization;
using System.Xml;
using System.Collections.Generic;

namespace boss.vehicle.fsm
{
	public class pattern
	{
		public int id;

		public WeaponZBoss.type weapon;
		
		public float damage    = 0;
		public float rangeMin  = 0;
		public float rangeMax  = 0;		

		public int   fireCount = 0;
		public float fireDelay = 0;

		/// <summary>
		/// A type string that matches none of these leaves weapon unchanged.
		/// </summary>
		public string	parsingType{set
			{
					if(value.Equals("none")) 
						weapon = WeaponZBoss.type.WeaponZBossCamera;    
					if(value.Equals("forward")) 
						weapon = WeaponZBoss.type.WeaponZBossForward;   
					if(value.Equals("backward")) 
						weapon = WeaponZBoss.type.WeaponZBossBackward;  
					if(value.Equals("cannon")) 
						weapon = WeaponZBoss.type.WeaponZBossCannon;		
					if(value.Equals("multiple")) 
						weapon = WeaponZBoss.type.WeaponZBossMultiple;
					if(value.Equals("flame")) 
						weapon = WeaponZBoss.type.WeaponZBossFlame;
					if(value.Equals("laser")) 
						weapon = WeaponZBoss.type.WeaponZBossLaser; 
			}
		}
		
		public string	parsingRange{set
			{
				float min = 0;
				float max = 0;
				
				// "2~5" gives min 2 and max 5, "5~2" is swapped to the same, and a single "3"
				// gives 3 for both.
				string[] arr = value.Split('~');
				
				if(arr.Length == 1)
				{
					max = min = float.Parse(arr[0], CultureInfo.InvariantCulture);
				}
				else if(arr.Length >=2 )
				{
					min = float.Parse(arr[0], CultureInfo.InvariantCulture);
					max = float.Parse(arr[1], CultureInfo.InvariantCulture);
					
					if(min > max)
					{
						float temp = min;
						min = max;
						max = temp;
					}
				}
				
				rangeMin  = min;
				rangeMax  = max;
			}
		}
	}
	
	public class state
	{
		public int   id;
		public int   nextId;
		
		public int   repeatCount;
		public float hpCondition;
		
		public List<pattern> list = new List<pattern>();
		public string parsingPatterns { set {	
			
				string[] indexes = value.Split(',');
				
				for(int i = 0; i < indexes.Length; i++) {
					
					// The dictionary indexer throws for an id that was not loaded, so patterns
					// must be parsed before states.
					pattern patternInstance = manager.patternList[int.Parse(indexes[i])];
								
					if(patternInstance != null)
						list.Add(patternInstance);
				}	
				
			}}		
	}
}

namespace boss
{
	internal static class data
	{
		public static bool   isLoad = false;
		public static string url    = string.Empty;	
	}
}

namespace boss.vehicle.fsm
{
	public class manager
	{
		public static void Load() 
		{
			// isLoad is set before parsing, so later calls return at once even if this one throws.
			if(data.isLoad)
				return;
			
			data.isLoad = true;
			
			string priject_resource_folder = Application.persistentDataPath + "/";
			
			StreamReader fs = new StreamReader(priject_resource_folder + "Boss.xml");
			
			XmlTextReader xml = new XmlTextReader(fs);
			xml.XmlResolver = null;
			
			
			XmlDocument doc = new XmlDocument ();
		
			
			try
			{
				doc.Load(xml);
			}
			finally
			{
				fs.Close();
			}
			
			XmlNodeList nList  = doc.GetElementsByTagName("APCPattern");	//name node

                foreach (XmlNode n in nList)
                {
                    pattern p = new pattern();

                    p.id = int.Parse(n.Attributes.GetNamedItem("ID").InnerText);
                    p.damage = float.Parse(n.Attributes.GetNamedItem("Damage").InnerText, CultureInfo.InvariantCulture);
                    p.fireCount = int.Parse(n.Attributes.GetNamedItem("AttCount").InnerText);
                    p.fireDelay = float.Parse(n.Attributes.GetNamedItem("AttDelay").InnerText, CultureInfo.InvariantCulture);

                    p.parsingType = n.Attributes.GetNamedItem("Type").InnerText;
                    p.parsingRange = n.Attributes.GetNamedItem("Range").InnerText;

                    // Dictionary.Add throws on a duplicate key, so pattern IDs, and state IDs
                    // below, must be unique.
                    patternList.Add(p.id, p);
                }


			XmlNodeList fsm  = doc.GetElementsByTagName("APCBossFSM");	//name node
			
            foreach (XmlNode n in fsm)
            {
		    state s  = new state();
			
			s.id      = int.Parse(n.Attributes.GetNamedItem("ID").InnerText);
			
			string strNextID = n.Attributes.GetNamedItem("nextID").InnerText;
			// An empty, zero or negative nextID becomes -1, which marks a state with no successor.
			s.nextId = strNextID.Equals(string.Empty) ? -1 : int.Parse(strNextID);
			s.nextId = s.nextId <= 0 ? -1 : s.nextId;
			
			string strHpCondition = n.Attributes.GetNamedItem("nextHpCondition").InnerText;
			// An empty or non-positive nextHpCondition becomes -1, which currentState reads as
			// moving on after one pick.
			s.hpCondition = strHpCondition.Equals(string.Empty) ? -1 : float.Parse(strHpCondition, CultureInfo.InvariantCulture);
			s.hpCondition = s.hpCondition <= 0 ? -1 : s.hpCondition;
			
			s.repeatCount = int.Parse(n.Attributes.GetNamedItem("repeatCount").InnerText);
				
			s.parsingPatterns = n.Attributes.GetNamedItem("PatternSet").InnerText;
			
			stateList.Add(s.id, s);
            }

		}

		public static Dictionary<int, pattern> patternList = new Dictionary<int, pattern>();
		public static Dictionary<int, state>   stateList   = new Dictionary<int, state>();
		
		/// <summary>
		/// Starting at 0 requires stateList to hold a state with ID 0 before the first
		/// selectPattern.
		/// </summary>
		private int currentStateID     = 0;
		private int currentPatternIdx = 0;
		private int currentRepeatCount = 0;
		
		private ZombieBoss bossInstance;
		public manager(ZombieBoss inst) { bossInstance = inst; }
		
		private state currentState { get {
			
				// A state without an hp condition moves to nextId after one pick and ignores
				// repeatCount; with no successor it stays and its count keeps growing.
				if(stateList[currentStateID].hpCondition < 0 && currentRepeatCount >= 1)
				{
					if(stateList[currentStateID].nextId != -1)
					{
						currentStateID = stateList[currentStateID].nextId;
						currentRepeatCount = 0;
					}
					
					return stateList[currentStateID];
				}
							
				if(currentRepeatCount >= stateList[currentStateID].repeatCount)
				{
					currentRepeatCount = 0;	
	
					// For hpCondition 50, repeatCount 3 and nextId 2, the count resets after three
					// picks, and the state moves to 2 only if hpPercent is below 50; otherwise it
					// repeats three more times.
					if(stateList[currentStateID].hpCondition > bossInstance.hpPercent
						 && stateList[currentStateID].nextId != -1)
					{
						currentStateID = stateList[currentStateID].nextId;
					}
				}
				
				return stateList[currentStateID];
			}}
		
		public pattern selectPattern { get {
				
				state s = currentState;
				
				currentPatternIdx = UnityEngine.Random.Range(0, s.list.Count);
				
				// The pick is counted after the state check, so the next call's currentState sees
				// it.
				currentRepeatCount++;
				
				return s.list[currentPatternIdx];
			}}
		
		/// <summary>
		/// Reads from the current state without advancing it and is only meaningful after
		/// selectPattern has run.
		/// </summary>
		public pattern currentPattern { get{ return stateList[currentStateID].list[currentPatternIdx]; } }
	}
}
