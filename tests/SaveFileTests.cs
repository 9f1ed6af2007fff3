/*
 * Checks count_data's save file: the defaults written on a first load, a round trip of lists and
 * fields through two saves, an older binary layout that still loads, and the order sort_list
 * leaves.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class SaveFileTests : GameTest
{
    [Fact]
    public void FirstLoadWritesTheDefaults()
    {
        count_data data = count_data.load_count_data();
        Assert.Equal(JsonUtility.ToJson(new count_data()), File.ReadAllText(SaveFile));
        Assert.Empty(data.count_int_list);
        Assert.Equal(0, data.player_id);
    }

    [Fact]
    public void SaveThenLoadKeepsListsAndFields()
    {
        Save(d => { d.count_int_list.AddRange(new[] { 5, 7 }); d.goods_list.Add(3); d.now_hat = 3; d.coin = 40; });
        // The second Save loads the first one's result, so the coins become 40 + 2 = 42.
        Save(d => d.coin += 2);
        count_data data = count_data.load_count_data();
        Assert.Equal(new[] { 5, 7 }, data.count_int_list);
        Assert.Equal(new[] { 3 }, data.goods_list);
        Assert.Equal(3, data.now_hat);
        Assert.Equal(42, data.coin);
    }

    [Fact]
    public void AnOlderSaveHoldingASerializedStringRecordStillLoads()
    {
        Directory.CreateDirectory(Path.GetDirectoryName(SaveFile));
        using (var writer = new BinaryWriter(File.Create(SaveFile)))
        {
            // The header bytes and the int are written as given; the JSON record follows as
            // BinaryWriter's length-prefixed UTF-8 string.
            writer.Write(new byte[17]);
            writer.Write((byte)6);
            writer.Write(1);
            writer.Write("{\"coin\":12,\"goods_list\":[5],\"player_id\":4}");
        }
        count_data data = count_data.load_count_data();
        Assert.Equal(12, data.coin);
        Assert.Equal(new[] { 5 }, data.goods_list);
        Assert.Equal(4, data.player_id);
    }

    [Fact]
    public void SortListOrdersHighestFirst()
    {
        var data = new count_data();
        data.count_int_list.AddRange(new[] { 3, 9, 5, 9 });
        data.sort_list();
        // Equal scores both stay in the list.
        Assert.Equal(new[] { 9, 9, 5, 3 }, data.count_int_list);
    }
}
