/*
 * Result type that adds employee, department and bill codes to BaseResult's status fields.
 */
namespace Drarodex.Selrilia.External.If.Talbezo
{
    public class UploadResult : BaseResult
    {
        public int EmployeeCode { get; set; }

        public int DepartCode { get; set; }

        public string BillCode { get; set; }
    }
}
