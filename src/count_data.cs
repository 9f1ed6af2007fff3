/*
 * Holds the saved game state: recorded counts, owned item ids, the worn item id per slot, coins
 * and the player id. It reads and writes this as JSON in count_data.bin under the app's persistent
 * data path. load_count_data returns an object every time, creating the folder and a default file
 * when they are missing. save_count_data replaces the file with the given object's JSON. sort_list
 * puts the counts largest first before callers show or upload them.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;
using System.Text;

public class count_data
{
	public List<int> count_int_list = new List<int>();        //计数器保存内容
	public List<int> goods_list = new List<int>();      //物品数组
	public int now_glass;       //当前穿的服装
	public int now_hat;
	public int now_pants;
	public int now_tail;
	public int now_cat;
	//游戏中的数据
	public int coin;

	public int player_id;       //玩家ID

	/// <summary>
	/// Selection sort: each pass appends the first largest remaining value to a new list and
	/// removes it from the old one, so [3, 9, 5] becomes [9, 5, 3]. The list object is replaced,
	/// leaving any reference to the old list empty.
	/// </summary>
	public void sort_list()     //从大到小进行排序
	{
		List<int> temp_list = new List<int>();
		int max = 0;
		int max_index = 0;
		int length = count_int_list.Count;
		for (int i = 0; i < length; i++)
		{
			for (int j = 0; j < count_int_list.Count; j++)
			{
				if (max < count_int_list[j])
				{
					max = count_int_list[j];
					max_index = j;
				}
			}
			temp_list.Add(max);
			count_int_list.RemoveAt(max_index);
			max_index = 0;
			max = 0;
		}
		count_int_list = temp_list;
	}


	//第一部分
	public static count_data load_count_data()    //读取数据并创建对象
	{
		count_data data_out = new count_data();
		if (!Directory.Exists(Application.persistentDataPath + "/game_data"))     //没有目录则创建
		{
			Directory.CreateDirectory(Application.persistentDataPath + "/game_data");
		}
		if (File.Exists(Application.persistentDataPath + "/game_data/count_data.bin"))
		{
			// Fields present in the file overwrite the defaults of data_out; fields missing from
			// it keep their initial values.
			JsonUtility.FromJsonOverwrite(read_saved_json(Application.persistentDataPath + "/game_data/count_data.bin"), data_out);
		}
		else
		{
			string data = JsonUtility.ToJson(data_out);
			File.WriteAllText(Application.persistentDataPath + "/game_data/count_data.bin", data);
		}
		return data_out;        //传出一个对象
	}

	static string read_saved_json(string path)
	{
		byte[] bytes = File.ReadAllBytes(path);
		// A file starting with '{' is read as plain JSON. Any other file skips 17 + 1 + 4 = 22
		// bytes and then reads one length-prefixed string.
		if (bytes.Length > 0 && bytes[0] == '{')
		{
			return Encoding.UTF8.GetString(bytes);
		}
		using (BinaryReader reader = new BinaryReader(new MemoryStream(bytes), Encoding.UTF8))
		{
			reader.ReadBytes(17);       //流头
			reader.ReadByte();          //记录类型
			reader.ReadInt32();         //对象ID
			return reader.ReadString();
		}
	}

	// 第二部分
	public static void save_count_data(count_data data_in)    //外部存储，先清除原始数据并写入新数据
	{
		if (!Directory.Exists(Application.persistentDataPath + "/game_data"))     //没有目录则创建
		{
			Directory.CreateDirectory(Application.persistentDataPath + "/game_data");
		}
		if (File.Exists(Application.persistentDataPath + "/game_data/count_data.bin"))
		{
			File.Delete(Application.persistentDataPath + "/game_data/count_data.bin");
			string data = JsonUtility.ToJson(data_in);
			File.WriteAllText(Application.persistentDataPath + "/game_data/count_data.bin", data);
		}
		else
		{
			string data = JsonUtility.ToJson(data_in);
			File.WriteAllText(Application.persistentDataPath + "/game_data/count_data.bin", data);
		}
	}
}
