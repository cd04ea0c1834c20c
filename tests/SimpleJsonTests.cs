/*
 * Tests the SimpleJSON parser, printer and binary writer through public calls: parsing nested
 * text, printing and round-tripping it, picking the binary tag for a value, creating objects when
 * writing through absent keys, and throwing on malformed text. Tag serializes one node into memory
 * and returns the first byte written, which holds its type tag.
 */
using System;
using System.IO;
using SimpleJSON;
using Xunit;

public class SimpleJsonTests
{
    static byte Tag(JSONNode node)
    {
        MemoryStream ms = new MemoryStream();
        node.Serialize(new BinaryWriter(ms));
        return ms.ToArray()[0];
    }

    [Fact]
    public void ParsesNestedObjectsArraysEscapesAndNumbers()
    {
        JSONNode n = JSON.Parse(" { \"o\" : { \"arr\" : [1, -2.5e3, true, null, \"x\"] },\n \"s\" : \"q\\\"b\\\\n\\n\\u0041\\/\" } ");

        Assert.IsType<JSONClass>(n);
        JSONNode arr = n["o"]["arr"];
        Assert.IsType<JSONArray>(arr);
        Assert.Equal(5, arr.Count);
        Assert.Equal(1, arr[0].AsInt);
        Assert.Equal(-2500.0, arr[1].AsDouble);
        // Value keeps the number's own text, while AsDouble converts it.
        Assert.Equal("-2.5e3", arr[1].Value);
        Assert.True(arr[2].AsBool);
        // A JSON null reads back as the text null.
        Assert.Equal("null", arr[3].Value);
        Assert.Equal("x", arr[4].Value);
        Assert.Equal("q\"b\\n\nA/", n["s"].Value);
        Assert.Equal(0, JSON.Parse("[]").Count);
    }

    [Fact]
    public void PrintsParsedTextAndEscapes()
    {
        JSONNode n = JSON.Parse("{\"a\":[1,\"b\"],\"c\":{},\"d\":\"t\\t\\u0001\"}");

        // Printing quotes numbers as strings and separates members with a comma and a space;
        // printing the parsed result again gives the same text.
        Assert.Equal("{\"a\":[\"1\", \"b\"], \"c\":{}, \"d\":\"t\\t\\u0001\"}", n.ToString());
        Assert.Equal(n.ToString(), JSON.Parse(n.ToString()).ToString());
        // Passing an indent string gives the spread-out form with line breaks.
        Assert.Equal("[ \n   \"1\"\n]", JSON.Parse("[1]").ToString(""));
    }

    [Fact]
    public void SerializePicksNarrowestTag()
    {
        // A value's text picks its tag: an integer, a float, a bool, or plain text when none fits.
        Assert.Equal((byte)JSONBinaryTag.IntValue, Tag(new JSONData("5")));
        Assert.Equal((byte)JSONBinaryTag.FloatValue, Tag(new JSONData("1.5")));
        Assert.Equal((byte)JSONBinaryTag.BoolValue, Tag(new JSONData("true")));
        Assert.Equal((byte)JSONBinaryTag.Value, Tag(new JSONData("abc")));
        Assert.Equal((byte)JSONBinaryTag.Array, Tag(JSON.Parse("[1]")));
    }

    [Fact]
    public void WritingThroughMissingKeysCreatesObjects()
    {
        JSONClass node = new JSONClass();
        JSONNode missing = node["a"];

        // Reading an absent key gives an empty value and adds nothing to the object.
        Assert.Equal("", missing.Value);
        Assert.Equal("", missing.ToString());
        Assert.Equal(0, node.Count);

        // Writing through absent keys creates each nested object on the way.
        node["a"]["b"] = new JSONData("x");
        node["p"]["q"]["r"] = new JSONData("y");

        Assert.Equal("x", node["a"]["b"].Value);
        Assert.Equal("y", node["p"]["q"]["r"].Value);
        Assert.Equal("{\"a\":{\"b\":\"x\"}, \"p\":{\"q\":{\"r\":\"y\"}}}", node.ToString());
    }

    [Theory]
    [InlineData("")]
    [InlineData("{\"a\" 1}")]
    [InlineData("[1, 2")]
    [InlineData("\"abc")]
    [InlineData("{\"a\":1} x")]
    [InlineData("[01]")]
    [InlineData("\"\\x\"")]
    [InlineData("tru")]
    public void MalformedTextThrows(string text)
    {
        // Each malformed text must throw; the test accepts any exception type.
        Assert.ThrowsAny<Exception>(() => JSON.Parse(text));
    }
}
