/*
 * Request type carrying a user ID, employee and bill codes, send and receive times, a list of
 * receivers and a VCard.
 */
using System;
using System.Collections.Generic;

namespace Drarodex.Selrilia.External.If.Talbezo
{
    public class VCardRequest : BaseRequest
    {
        public string UserID { get; set; }

        public string EmployeeCode { get; set; }

        public string BillCode { get; set; }

        public DateTime SendDate { get; set; }

        public DateTime ReceiveDate { get; set; }

        public List<string> ReceiverList { get; set; }

        public VCard vCard { get; set; }
    }
}
