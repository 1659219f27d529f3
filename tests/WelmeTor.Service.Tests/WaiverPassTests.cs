/*
 * Runs the waiver pass on demand and checks what it leaves behind. A visitor registered with a
 * signature gets a PDF that is stored and linked, one mail with that PDF attached, and EmailSent
 * set. A visitor deleted before the pass gets no link and no mail. A second run of the pass must
 * send nothing more.
 */
using System.Net.Http.Json;
using Microsoft.Extensions.DependencyInjection;
using UglyToad.PdfPig;
using WelmeTor.Service.Core.Dtos.Common;
using WelmeTor.Service.Core.Interfaces;
using WelmeTor.Service.EntityFrameworkCore;

namespace WelmeTor.Service.Tests
{
    [Collection("app")]
    public class WaiverPassTests
    {
        // A 1x1 PNG, as a signature pad sends it.
        private const string Signature = "data:image/png;base64,iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mNkYPhfDwAChwGA60e6kgAAAABJRU5ErkJggg==";
        private readonly AppFixture _app;

        public WaiverPassTests(AppFixture app)
        {
            _app = app;
        }

        /// <summary>
        /// Resolves the repository in a new DI scope, which is disposed after the call, and awaits
        /// one full pass.
        /// </summary>
        private async Task RunPass()
        {
            using var scope = _app.Factory.Services.CreateScope();
            await scope.ServiceProvider.GetRequiredService<IPDFRepository>().ProcessVisitorRegistration();
        }

        /// <summary>
        /// Extracted PDF text may space words differently from the source strings, so both sides
        /// are compared with all whitespace removed.
        /// </summary>
        private static string Squeezed(string text) => new string(text.Where(c => !char.IsWhiteSpace(c)).ToArray());

        [Fact]
        public async Task Pass_StoresMailsAndLinksTheWaiver_OnceAndNotForDeletedVisitors()
        {
            var tag = Guid.NewGuid().ToString("N")[..8];
            var client = await _app.LoggedIn();
            var id = await _app.Register($"Waiver {tag}", $"w{tag}@guest.test", "555", "D4", Signature, "Tom", "Ann");
            var deleted = await _app.Register($"Deleted {tag}", $"d{tag}@guest.test", "555", "D5", Signature, "Tim");
            (await client.DeleteAsync($"api/v1/visitors/{deleted}")).EnsureSuccessStatusCode();

            await RunPass();

            var url = (string)(await client.GetFromJsonAsync<System.Text.Json.Nodes.JsonNode>($"api/v1/visitorpdf/{id}"))["data"];
            // A new HttpClient fetches the stored file straight from the returned URL, apart from
            // the logged-in test client.
            var stored = await new HttpClient().GetByteArrayAsync(url);
            using (var pdf = PdfDocument.Open(stored))
            {
                var text = Squeezed(string.Concat(pdf.GetPages().Select(p => p.Text)));
                // Each member is expected to appear as the first name plus the surname "Guest".
                foreach (var expected in new[] { PDFGenerationConstant.AGREEMENT_PDF_FIRST_HEADING, PDFGenerationConstant.AGREEMENT_PDF_SECOND_HEADING, $"Waiver {tag}", "Tom Guest", "Ann Guest" })
                {
                    Assert.Contains(Squeezed(expected), text);
                }
            }
            var mail = Assert.Single(await AppFixture.MailsTo($"w{tag}@guest.test"));
            var attachment = (string)mail["attachments"][0]["generatedFileName"];
            Assert.EndsWith(".pdf", attachment);
            // The mailed attachment must match the file stored at the link byte for byte.
            Assert.Equal(stored, await AppFixture.Attachment(mail, attachment));
            using (var scope = _app.Factory.Services.CreateScope())
            {
                var db = scope.ServiceProvider.GetRequiredService<WelmeTorDbContext>();
                Assert.True(db.Visitors.Single(v => v.Id == id).EmailSent);
                Assert.Null(db.Visitors.Single(v => v.Id == deleted).PdfLink);
            }

            await RunPass();

            // There is still only one mail after the second pass, so a visitor who was already
            // mailed is skipped.
            Assert.Single(await AppFixture.MailsTo($"w{tag}@guest.test"));
            Assert.Empty(await AppFixture.MailsTo($"d{tag}@guest.test"));
        }
    }
}
