using System;
using Docmo_Common.Infrastructure.Components;
using RalleVik.Common;

namespace RalleVik.SalesManagement
{
    /// <summary>
    /// A message on one alert of a sale; ParentMessageId links a reply to the message it answers.
    /// </summary>
    public class CitAlertMessage
    {
        [DbFieldMap("id")]
        public int Id { get; set; }

        [DbFieldMap("sales_id")]
        public int SalesId { get; set; }

        public CitAlertType AlertType { get; set; }

        /// <summary>
        /// AlertType as its stored number.
        /// </summary>
        [DbFieldMap("alert_type")]
        public int AlertTypeInt
        {
            get { return (int)AlertType; }
            set { AlertType = (CitAlertType)value; }
        }

        [DbFieldMap("user_id")]
        public int UserId { get; set; }

        [DbFieldMap("message_text")]
        public string Message { get; set; }

        [DbFieldMap("message_date")]
        public DateTime MessageDate { get; set; }

        [DbFieldMap("parent_msg_id")]
        public int ParentMessageId { get; set; }
    }
}
