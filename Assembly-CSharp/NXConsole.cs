/*
 * Exposes the public int, float and string fields of Globals.Variables as console commands. Start
 * reflects over those fields into a static map from name to wrapper, then registers each name with
 * SimpleConsole, all pointing at the same set handler. Typing a field name followed by one value
 * writes it into the Globals.variables instance after a type check. On a server, the changed
 * variables are then sent to clients. The wrapper classes read a field's current value back by
 * name.
 */
using UnityEngine;
using Simple;
using System.Reflection;
using System.Collections.Generic;

public class NXConsole: MonoBehaviour
{	
	/// <summary>
	/// Empty base type, so one map can hold wrappers of all three kinds.
	/// </summary>
	public class NXConsoleType
	{
	}
	public class NXConsoleTypeInt: NXConsoleType
	{
		private string varName;

		public NXConsoleTypeInt(string VarName)
		{
			varName = VarName;
		}

		public int GetValue()
		{
			const BindingFlags bindings = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;
			System.Type type = typeof(Globals.Variables);
			
			FieldInfo fieldInfo = type.GetField(varName, bindings);
			// A missing name logs through NXMsg and yields 0 instead of throwing.
			if (fieldInfo == null)
			{
				NXMsg.Show("NXConsole.cs: variable with this name does not exist, bug");
				return 0;
			}
			
			object obj = fieldInfo.GetValue(null);
			// Unboxing cast, which throws unless the field really holds an int.
			return (int)obj;
		}
	}
	public class NXConsoleTypeFloat: NXConsoleType
	{
		private string varName;
		
		public NXConsoleTypeFloat(string VarName)
		{
			varName = VarName;
		}
		
		public float GetValue()
		{
			const BindingFlags bindings = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;
			System.Type type = typeof(Globals.Variables);
			
			FieldInfo fieldInfo = type.GetField(varName, bindings);
			if (fieldInfo == null)
			{
				NXMsg.Show("NXConsole.cs: variable with this name does not exist, bug");
				return 0.0f;
			}
			
			object obj = fieldInfo.GetValue(null);
			return (float)obj;
		}
	}
	public class NXConsoleTypeString: NXConsoleType
	{
		private string varName;
		
		public NXConsoleTypeString (string VarName)
		{
			varName = VarName;
		}
		
		public string GetValue()
		{
			const BindingFlags bindings = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;
			System.Type type = typeof(Globals.Variables);
			
			FieldInfo fieldInfo = type.GetField(varName, bindings);
			if (fieldInfo == null)
			{
				NXMsg.Show("NXConsole.cs: variable with this name does not exist, bug");
				return string.Empty;
			}
			
			object obj = fieldInfo.GetValue(null);
			return (string)obj;
		}
	}

	/// <summary>
	/// Static, so it is shared by every NXConsole instance.
	/// </summary>
	static Dictionary<string, NXConsoleType> m_consoleVarsAndCommands
		= new Dictionary<string, NXConsoleType>();

	void Start()
	{
		collectAllGlobalVariables ();
		setGlobalVariablesToConsole ();
	}

	void collectAllGlobalVariables()
	{
		System.Type type = typeof(Globals.Variables);
		
		// GetFields with no flags returns only public fields.
		FieldInfo[] info = type.GetFields ();

		foreach (FieldInfo fieldInfo in info)
		{
			if (fieldInfo.FieldType == typeof(int))
			{
				// Indexer assignment overwrites an existing entry, so a second Start does not
				// throw on duplicate names; fields of other types are skipped.
				m_consoleVarsAndCommands[fieldInfo.Name] = new NXConsoleTypeInt(fieldInfo.Name);
			}
			if (fieldInfo.FieldType == typeof(float))
			{
				m_consoleVarsAndCommands[fieldInfo.Name] = new NXConsoleTypeFloat(fieldInfo.Name);
			}
			if (fieldInfo.FieldType == typeof(string))
			{
				m_consoleVarsAndCommands[fieldInfo.Name] = new NXConsoleTypeString(fieldInfo.Name);
			}
		}
	}

	void setGlobalVariablesToConsole()
	{
		foreach (KeyValuePair<string, NXConsoleType> pair in m_consoleVarsAndCommands)
		{
			// Every command gets the same handler, and the typed command name tells set which
			// field to change.
			Simple.SimpleConsole.AddCommand(pair.Key, string.Empty, set);
		}

	}

	string set(Simple.SimpleContainer args)
	{
		// The value is written before sending, so clients receive the new value.
		string retVal = processConsoleSetCommand (args);

		// Expects a Globals component on this same game object.
		Globals comp = NXHelpers.GetComp<Globals> (gameObject);
		if (Network.peerType == NetworkPeerType.Server)
		{
			comp.SendGlobalVariablesToClient();
		}

		return retVal;
	}

	string processConsoleSetCommand (Simple.SimpleContainer args)
	{
		// Exactly one argument must follow the command name, for example 'm_speed 2.5'.
		if (args.size != 1)
			return "ERR: invalid num args for 'set' , must be: 'varName value'";
		
		string varName = args.command;
		// Looks up public fields only, matching what registration collected.
		FieldInfo field = typeof(Globals.Variables).GetField (varName);
		if (field == null) return "ERR: variable with this name doesn't exist: " + varName;

		// check int
		if (field.FieldType == typeof(int) && args.getAtIndex(0).isInt())
		{
			field.SetValue(Globals.variables, args.getAtIndex(0).iData);
			return varName + " " + args.getAtIndex(0).iData;
		}

		// check float
		if (field.FieldType == typeof(float))
		{
			if (args.getAtIndex(0).isFloat() || args.getAtIndex(0).isInt())
			{
				if (args.getAtIndex(0).isFloat())
				{
					field.SetValue(Globals.variables, args.getAtIndex(0).fData);
					return varName + " " + args.getAtIndex(0).fData;
				}
				else
				{
					float x = args.getAtIndex(0).iData;
					field.SetValue(Globals.variables, x);
					return varName + " " + args.getAtIndex(0).iData;
				}
			}
		}

		// check string
		if (field.FieldType == typeof(string) && args.getAtIndex(0).isString())
		{
			field.SetValue(Globals.variables, args.getAtIndex(0).sData);
			return varName + " " + args.getAtIndex(0).sData;
		}

		// Reached only on a mismatch; it names the input's type for the error text, checking float
		// before int.
		string input = string.Empty;
		if (args.getAtIndex(0).isFloat())
			input = "float";
		else if (args.getAtIndex(0).isInt())
			input = "int";
		else if (args.getAtIndex(0).isString())
			input = "string";
		else
			return "ERR: invalid input type";

		return "ERR: type mismatch between the actual variable and the inputed data, type must be: " 
				+ field.FieldType.ToString() + ",\n\r but you wrote: " + input;
	}

}
