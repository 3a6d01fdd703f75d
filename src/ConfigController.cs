using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using UnityEngine;

/// <summary>
/// The config tables: one CSV in Resources/Config per row class, named after the class. The header
/// names the row's public fields, and the Id column is the key. Each table is read once.
/// </summary>
public static class ConfigController
{
	static Dictionary<Type, object> tables = new Dictionary<Type, object>();

	public static Dictionary<int, T> GetConfigs<T>() where T : new()
	{
		object table;
		if (!tables.TryGetValue(typeof(T), out table)) {
			table = load<T>();
			tables[typeof(T)] = table;
		}
		return (Dictionary<int, T>)table;
	}

	static Dictionary<int, T> load<T>() where T : new()
	{
		string[] lines = Resources.Load<TextAsset>("Config/" + typeof(T).Name).text.Split('\n');
		string[] header = lines[0].Trim().Split(',');
		Dictionary<int, T> rows = new Dictionary<int, T>();
		for (int i = 1; i < lines.Length; i++) {
			if (lines[i].Trim() == "") continue;
			string[] cells = lines[i].Trim().Split(',');
			T row = new T();
			for (int c = 0; c < header.Length; c++) {
				FieldInfo field = typeof(T).GetField(header[c]);
				field.SetValue(row, Convert.ChangeType(cells[c], field.FieldType, CultureInfo.InvariantCulture));
			}
			rows.Add((int)typeof(T).GetField("Id").GetValue(row), row);
		}
		return rows;
	}
}
