/*
 * Turns each unsent, undeleted visitor registration into a waiver PDF, uploads it to S3, mails it
 * to the guest and marks the visitor sent. ProcessVisitorRegistration reads the pending visitors
 * and their members from the shared DbContext and builds a VisitorPDFDto for each. GeneratePDf
 * lays the agreement text, the guest's details, the member names and an optional signature image
 * onto pages with PDFsharp, and saves the file in the temp folder. That path then goes to the S3
 * and email repositories, and the temp file is removed only after the database save.
 */
using Microsoft.Extensions.Logging;
using PdfSharp.Drawing;
using PdfSharp.Fonts;
using PdfSharp.Pdf;
using WelmeTor.Service.Core.Dtos.Common;
using WelmeTor.Service.Core.Dtos.Pdf;
using WelmeTor.Service.Core.Helper;
using WelmeTor.Service.Core.Interfaces;
using WelmeTor.Service.EntityFrameworkCore;

namespace WelmeTor.Service.Core.Repositories
{
    /// <summary>
    /// The waiver pass: each new registration becomes a signed waiver PDF, stored in S3 and
    /// mailed to the guest.
    /// </summary>
    public class PDFRepository : RepositoryBase<PDFRepository>, IPDFRepository
    {
        /// <summary>
        /// Clear space in points on every side. Text wraps within the page width less twice this,
        /// and a new page starts when the next line would enter the bottom margin.
        /// </summary>
        private const double Margin = 50;
        private readonly IS3Repository _s3Repository;
        private readonly IEmailRepository _emailRepository;
        private readonly ILogger<PDFRepository> _logger;

        /// <summary>
        /// Runs once, before the type is first used, so the resolver is in place before GeneratePDf
        /// creates its first XFont.
        /// </summary>
        static PDFRepository()
        {
            // PDFsharp finds no fonts of its own on Linux, so it is pointed at the font folder.
            GlobalFontSettings.FontResolver = new FontResolver();
        }

        public PDFRepository(WelmeTorDbContext dbContext, IS3Repository s3Repository, IEmailRepository emailRepository,
            ILogger<PDFRepository> logger) : base(dbContext)
        {
            _s3Repository = s3Repository;
            _emailRepository = emailRepository;
            _logger = logger;
        }

        /// <summary>
        /// Writes the waiver to the temp folder and returns its path and file name; the name
        /// carries the visitor id so that two waivers of one day do not clash.
        /// </summary>
        public Task<Tuple<string, string>> GeneratePDf(VisitorPDFDto visitorDto)
        {
            // The same visitor id always gives the same name, so a second run for that visitor
            // overwrites its earlier temp file.
            var fileName = $"{PDFGenerationConstant.PDF_NAME}-{visitorDto.Id}.pdf";
            var filePath = Path.Combine(Path.GetTempPath(), fileName);
            var heading = new XFont("DejaVu Sans", 13, XFontStyleEx.Bold);
            var text = new XFont("DejaVu Sans", 10, XFontStyleEx.Regular);
            // The local functions below share page, gfx and y. Here y is the top of the next line,
            // in points from the page's top edge. Both page and gfx stay null until the first
            // NewPage call, so nothing may be drawn before it.
            using var document = new PdfDocument();
            PdfPage page = null;
            XGraphics gfx = null;
            double y = 0;

            void NewPage()
            {
                // The previous page's graphics are released before the next page is drawn on. On
                // the first call gfx is still null.
                gfx?.Dispose();
                page = document.AddPage();
                gfx = XGraphics.FromPdfPage(page);
                y = Margin;
            }
            void Line(string line, XFont font)
            {
                // Example: on a page 842 points high, with a font whose line height is 12 points,
                // a line at y = 785 would end at 797, past 792. It therefore moves to a new page
                // at y = 50.
                if (y + font.GetHeight() > page.Height.Point - Margin)
                {
                    NewPage();
                }
                gfx.DrawString(line, font, XBrushes.Black, Margin, y, XStringFormats.TopLeft);
                y += font.GetHeight();
            }
            void Paragraph(string paragraph, XFont font)
            {
                // Each '\n' starts a new line, and each such part is followed by half a line of
                // extra space.
                foreach (var part in paragraph.Split('\n'))
                {
                    var line = string.Empty;
                    foreach (var word in part.Split(' '))
                    {
                        var longer = line.Length == 0 ? word : line + " " + word;
                        // Words are packed greedily: while the longer line still fits it is kept;
                        // otherwise the line so far is drawn and the word starts the next one. The
                        // line.Length check keeps a single word wider than the space whole on its
                        // own line.
                        if (line.Length > 0 && gfx.MeasureString(longer, font).Width > page.Width.Point - 2 * Margin)
                        {
                            Line(line, font);
                            line = word;
                        }
                        else
                        {
                            line = longer;
                        }
                    }
                    Line(line, font);
                    y += font.GetHeight() / 2;
                }
            }

            // Opens the first page. Every Paragraph call below depends on page and gfx being set
            // here.
            NewPage();
            Paragraph(PDFGenerationConstant.AGREEMENT_PDF_FIRST_HEADING, heading);
            Paragraph(PDFGenerationConstant.AGREEMENT_PDF_FIRST_PARAGRAPH, text);
            Paragraph(PDFGenerationConstant.AGREEMENT_PDF_SECOND_PARAGRAPH, text);
            Paragraph(PDFGenerationConstant.AGREEMENT_PDF_SECOND_HEADING, heading);
            Paragraph(PDFGenerationConstant.AGREEMENT_PDF_THIRD_PARAGRAPH, text);
            Paragraph(PDFGenerationConstant.AGREEMENT_PDF_FOURTH_PARAGRAPH, text);
            Paragraph(PDFGenerationConstant.AGREEMENT_PDF_FIFTH_PARAGRAPH, text);
            Paragraph($"Name: {visitorDto.Name}", text);
            Paragraph($"Email: {visitorDto.Email}", text);
            Paragraph($"Room No: {visitorDto.VisitorRoomNo}", text);
            Paragraph($"Date: {visitorDto.CreatedDate:yyyy-MM-dd}", text);
            Paragraph(PDFGenerationConstant.AGREEMENT_PDF_SIXTH_PARAGRAPH, heading);
            // A null member list counts as empty, so the heading is still printed with no names
            // under it.
            foreach (var member in visitorDto.Members ?? new List<VisitorMemberPDFDto>())
            {
                Paragraph($"{member.MemberFirstName} {member.MemberLastName}", text);
            }
            if (!string.IsNullOrEmpty(visitorDto.Signature))
            {
                // A signature pad sends a data URL; the base64 PNG follows its comma.
                var base64 = visitorDto.Signature.Substring(visitorDto.Signature.IndexOf(',') + 1);
                // With no comma, IndexOf gives -1 and Substring(0) keeps the whole string. Text
                // that is not base64 makes FromBase64String throw, and that visitor's whole waiver
                // fails.
                using var image = XImage.FromStream(new MemoryStream(Convert.FromBase64String(base64)));
                // The image is drawn 200 points wide with its aspect ratio kept: a 400 by 100
                // pixel signature becomes 200 by 50 points.
                var height = 200.0 * image.PixelHeight / image.PixelWidth;
                // Only the image height is checked. When the image would cross the bottom margin,
                // the break comes before the "Signature:" label, so label and image start the new
                // page together.
                if (y + height > page.Height.Point - Margin)
                {
                    NewPage();
                }
                Paragraph("Signature:", text);
                gfx.DrawImage(image, Margin, y, 200, height);
            }
            gfx.Dispose();
            document.Save(filePath);
            // All the work above is synchronous, and the result is wrapped in a finished task.
            // Item1 is the full path and Item2 the bare file name.
            return Task.FromResult(Tuple.Create(filePath, fileName));
        }

        /// <summary>
        /// One visitor's failure is logged and leaves it unsent, so the next pass tries it again;
        /// deleted visitors are marked sent and so are skipped.
        /// </summary>
        public async Task ProcessVisitorRegistration()
        {
            // ToList reads the whole pending set before the loop, so the SaveChanges calls inside
            // it run with no query still open.
            var visitors = DbContext.Visitors.Where(x => x.IsDeleted == false && x.EmailSent == false).ToList();
            foreach (var visitor in visitors)
            {
                try
                {
                    // VisitorName is filled from the loaded visitor for every member row.
                    var members = DbContext.VisitorMembers.Where(x => x.VisitorId == visitor.Id && x.IsDeleted == false)
                        .Select(x => new VisitorMemberPDFDto
                        {
                            Id = x.Id,
                            Age = x.Age,
                            VisitorId = x.VisitorId,
                            VisitorName = visitor.Name,
                            MemberFirstName = x.MemberFirstName,
                            MemberLastName = x.MemberLastName
                        }).ToList();
                    var pdf = await GeneratePDf(new VisitorPDFDto
                    {
                        Id = visitor.Id,
                        Email = visitor.Email,
                        EmailSent = visitor.EmailSent,
                        CreatedDate = visitor.CreatedDate,
                        Signature = visitor.Signature,
                        VisitorRoomNo = visitor.VisitorRoomNo,
                        Name = visitor.Name,
                        Members = members
                    });
                    // PdfLink keeps the returned object key, not a URL.
                    visitor.PdfLink = await _s3Repository.UploadPdf(pdf.Item1, visitor.Id);
                    // The visitor is marked sent only after both the upload and the mail succeed.
                    // If either throws, EmailSent stays false and the next pass picks the visitor
                    // up again.
                    _emailRepository.SendWelcomeEmailToVisitor(visitor.Name, visitor.Email, pdf.Item1);
                    visitor.EmailSent = true;
                    DbContext.SaveChanges();
                    // The temp file is removed only on success. After a failure it stays until the
                    // same name is written again.
                    File.Delete(pdf.Item1);
                }
                catch (Exception ex)
                {
                    _logger.LogError(ex, "Waiver pass failed for visitor {VisitorId}", visitor.Id);
                }
            }
        }

        /// <summary>
        /// Every family resolves to DejaVu Sans, regular or bold, read from the Pdf:FontPath folder.
        /// </summary>
        private class FontResolver : IFontResolver
        {
            public FontResolverInfo ResolveTypeface(string familyName, bool isBold, bool isItalic)
            {
                // Family and italic are ignored, and only the bold flag picks the face. The face
                // name returned here is what GetFont receives.
                return new FontResolverInfo(isBold ? "DejaVuSans-Bold" : "DejaVuSans");
            }

            public byte[] GetFont(string faceName)
            {
                // Reads the face name plus .ttf from the configured folder, e.g.
                // DejaVuSans-Bold.ttf. A missing setting or file throws when the font is first
                // needed.
                return File.ReadAllBytes(Path.Combine(ConfigurationManager.AppSetting["Pdf:FontPath"], faceName + ".ttf"));
            }
        }
    }
}
