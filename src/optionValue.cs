using UnityEngine;

/// <summary>
/// Asset that keeps a typed value as text, so values survive scene loads through the shared asset.
/// </summary>
[CreateAssetMenu] //Allow you right click project > optionValue
public class optionValue : ScriptableObject
{
    public optionType OptionType;
    public string value = "";

    //a value of the type optionType: boolean, intiger, floating, or text.
    public enum optionType
    {
        boolean,
        intiger,
        floating,
        text
    }

    //Allow more simple to set
    public void setValue(bool v) 
    {
        // A setter of the wrong type only logs an error and leaves the value unchanged.
        if (OptionType.ToString().Equals("boolean"))//option type is equal to boolean.
        {
            value = v.ToString();
        }
        else
        {
            Debug.LogError("value does not match optiontype");
        }
    }

    //Allow more simple to set
    public void setValue(int v)
    {
        if (OptionType.ToString().Equals("intiger"))//option type is equal to intiger.
        {
            value = v.ToString();
        }
        else
        {
            Debug.LogError("value does not match optiontype");

        }
    }
    //Allow more simple to set

    public void setValue(float v)
    {
        if (OptionType.ToString().Equals("floating"))//option type is equal to floating.
        {
            value = v.ToString();
        }
        else
        {
            Debug.LogError("value does not match optiontype");

        }
    }
    //Allow more simple to set

    public void setValue(string v)
    {
        if (OptionType.ToString().Equals("text"))//option type is equal to text.
        {
            value = v;
        }
        else
        {
            Debug.LogError("value does not match optiontype");

        }
    }


    //Allow more simple to get it's value as boolean
    public bool getBool()
    {
        return bool.Parse(value);
    }
    //Allow more simple to get it's value as intiger
    public int getInt()
    {
        return int.Parse(value);
    }
    //Allow more simple to get it's value as floating
    public float getFloat()
    {
        return float.Parse(value);
    }
    //Allow more simple to get it's value as text, the default
    public string getString() {
        return value;
    }
}
