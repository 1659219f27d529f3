/*
 * Builds a visitor PDF, returning a pair of strings, and runs visitor registration processing
 * asynchronously.
 */
using WelmeTor.Service.Core.Dtos.Pdf;

namespace WelmeTor.Service.Core.Interfaces
{
    public interface IPDFRepository
    {
        Task<Tuple<string, string>> GeneratePDf(VisitorPDFDto visitorDto);

        Task ProcessVisitorRegistration();
    }
}
