/*
 * Holds a shared async delegate that sets an exam's revise-carried-out flag through a
 * caller-supplied ScanDb context and then raises a global change event.
 */
using System.Data.Entity;
using System.Linq;
using System.Threading.Tasks;
using Scanner.Core.DbModel;

namespace Scanner.Engine.Services
{
    public static class StaticScanDbFunctions
    {
        public static System.Func<ScanDb, System.Guid, bool, Task> SetReviseCarriedOut = async (ScanDb c, System.Guid examId, bool carriedOut) =>
        {
            var exam = await c.Exams.FirstOrDefaultAsync(e => e.Id == examId);
            // Nothing is saved and no event fires when the exam is missing or the flag already has
            // the requested value. Clearing the flag also removes the exam's voice auditories,
            // loaded together with their Kims.
            if (exam != null && exam.ReviseCarriedOut != carriedOut)
            {
                exam.ReviseCarriedOut = carriedOut;
                if (!carriedOut)
                {
                    var voiceAuditories = await c.VoiceAuditories.Include(a => a.Kims).Where(a => a.ExamId == exam.Id).ToListAsync();
                    if (voiceAuditories.Any())
                    {
                        c.VoiceAuditories.RemoveRange(voiceAuditories);
                    }
                }
                await c.SaveChangesAsync();
                GlobalEvents.ReviseCarriedOutChanged();
            }
        };
    }
}
