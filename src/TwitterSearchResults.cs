/// <summary>
/// Carries one page of search results as public fields: paging and id-range values, the query text
/// and a Tweet array.
/// </summary>
public class TwitterSearchResults
{
    public float completed_in;
    public long max_id;
    public string max_id_str;
    public string next_page;
    public int page;
    public string query;
    public string refresh_url;
    public Tweet[] results;
    public int results_per_page;
    public long since_id;
    public string since_id_str;
}
