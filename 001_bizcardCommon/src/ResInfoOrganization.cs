/*
 * Data contracts for an organization response: a count plus a user list whose entries carry names,
 * email, an id and a nested depart object holding only an id.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.ServiceModel.Web;

[DataContract]
public class ResInfoOrganization
{
    [DataMember(Name = "user")]
    public List<DepartList> user { get; set; }
    /// <summary>
    /// count is a separate member, and nothing here ties it to the number of entries in user.
    /// </summary>
    [DataMember(Name = "count")]
    public int count { get; set; }
}

[DataContract]
public class DepartList
{
    [DataMember(Name = "depart")]
    public DepartDetail depart { get; set; }
    [DataMember(Name = "fullDepartName")]
    public string fullDepartName { get; set; }
    [DataMember(Name = "email")]
    public string email { get; set; }
    [DataMember(Name = "fullName")]
    public string fullName { get; set; }
    [DataMember(Name = "id")]
    public int id { get; set; }
}

[DataContract]
public class DepartDetail
{
    [DataMember(Name = "id")]
    public int id { get; set; }
}
