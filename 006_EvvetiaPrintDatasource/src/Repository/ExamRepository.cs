/*
 * Reads exams through a shared PrintDbWrapper, whose Execute runs each query lambda against the
 * database context and returns its result. Lookups by id give either the first match or every
 * match as a list.
 */
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using Evvetia.Print.Datasource.Data;
using Evvetia.Print.Datasource.DbContext;

namespace Evvetia.Print.Datasource.Repository
{
    public class ExamRepository
    {
        private readonly PrintDbWrapper _printDb;

        public ExamRepository(PrintDbWrapper printDb)
        {
            _printDb = printDb;
        }

        public Exam GetExam(int examGlobalId)
        {
            return _printDb.Execute(c => c.Exams.FirstOrDefault(x => x.ExamGlobalId == examGlobalId));
        }

        public IList<Exam> GetNotUsedExams()
        {
            // An exam counts as not used when no ExamInfo row shares its ExamGlobalId;
            // AsNoTracking keeps the context from tracking the returned entities.
            return _printDb.Execute(c => c.Exams.AsNoTracking().Where(x => !c.ExamInfo.Any(y => x.ExamGlobalId == y.ExamGlobalId)).ToList());
        }

        public IList<Exam> GetAllExams()
        {
            return _printDb.Execute(c => c.Exams.AsNoTracking().ToList());
        }

        public IList<Exam> GetExams(int examGlobalId)
        {
            return _printDb.Execute(c => c.Exams.Where(x => x.ExamGlobalId == examGlobalId).ToList());
        }
    }
}
