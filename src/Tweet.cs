/*
 * Holds one search-result entry as public fields: numeric ids next to matching _str string fields,
 * text, creation time and a string-keyed metadata dictionary, with no methods.
 */
using System;
using System.Collections.Generic;

public class Tweet
{
    public DateTime created_at;
    public string from_user;
    public long from_user_id;
    public string from_user_id_str;
    public string from_user_name;
    public string geo;
    public long id;
    public string id_str;
    public string iso_language_code;
    public Dictionary<string, string> metadata;
    public string profile_image_url;
    public string source;
    public string text;
    public long to_user_id;
    public string to_user_id_str;
}
