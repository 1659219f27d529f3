/*
 * Two plain data classes describe a visitor and that visitor's members as fields for PDF output.
 * The visitor holds its members in a nullable list, and each member carries a VisitorId and
 * VisitorName of its own.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;
using System.Text.Json.Serialization;

namespace WelmeTor.Service.Core.Dtos.Pdf
{
    public class VisitorPDFDto
    {
        public long Id { get; set; }
        public string? Email { get; set; }
        /// <summary>
        /// Nullable, so a third state besides sent and not sent can be carried.
        /// </summary>
        public bool? EmailSent { get; set; }
        public DateTime CreatedDate { get; set; }
        public string? Signature { get; set; }
        public string? VisitorRoomNo { get; set; }
        public string? PdfLink { get; set; }
        public string? Name { get; set; }
        /// <summary>
        /// Nullable, so readers must allow for a missing list as well as an empty one.
        /// </summary>
        public List<VisitorMemberPDFDto>? Members { get; set; }
    }

    public class VisitorMemberPDFDto
    {
        public long Id { get; set; }
        public int Age { get; set; }
        public long VisitorId { get; set; }
        public string? VisitorName { get; set; }
        public string? MemberFirstName { get; set; }
        public string? MemberLastName { get; set; }
    }

}
