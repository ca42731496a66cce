/*
 * Specializes the unified exam's variant manager for the OGE by overriding only a few members;
 * every dependency goes to the base constructor unchanged. The exam type, the demo prefix and four
 * factories of page modifiers are replaced, so whatever the base class builds through these
 * members gets the OGE values and modifier classes, while its own steps stay as they are.
 */
using AutoMapper;
using Evvetia.Common.Infrastructure;
using Evvetia.Creator;
using Evvetia.Creator.ReadWriteCryptoEvvetia;
using Evvetia.Crypto.Interfaces;
using Evvetia.Print.Client.Core.Common;
using Evvetia.Print.Datasource.Repository;
using Evvetia.Serializer.Serializer;
using PdfPageModifier.Modifiers;
using PdfPageModifier.Modifiers.Oge;
using PdfPageModifier.Params;
using Scheduler.Core.Enums;

namespace Evvetia.Print.Client.Core.Services.EvvetiaManager
{
    /// <summary>
    /// Builds the printable exam variant for the OGE: the unified exam's manager with the OGE
    /// forms, the OGE exam type and the OGE demo set.
    /// </summary>
    public class OgeEvvetiaManager : EgeEvvetiaManager
    {
        /// <summary>
        /// Keeps no state of its own; the constructor exists only so callers can supply the base
        /// class's dependencies.
        /// </summary>
        public OgeEvvetiaManager(
            ICryptoEvvetiaCreator cryptoEvvetiaCreator,
            IMapper mapper,
            ICryptoService cryptoService,
            IEvvetiaCreator evvetiaCreator,
            IFullPackageManager fullPackageManager,
            SubjectRepository subjectRepository,
            ILogger logger,
            EvvetiaNumbersPasswordService evvetiaNumbersPasswordService,
            IDemoEvvetiaResource demoEvvetiaResource,
            IBSerializer serializer)
            : base(cryptoEvvetiaCreator, mapper, cryptoService, evvetiaCreator, fullPackageManager, subjectRepository,
                logger, evvetiaNumbersPasswordService, demoEvvetiaResource, serializer)
        {
        }

        protected override ExamType ManagerExamType => ExamType.Oge;

        protected override string DemoPrefix => "Oge";

        /// <summary>
        /// Each factory returns a new modifier built from the page parameters it is given; none is
        /// cached or shared between pages.
        /// </summary>
        protected override BlankPdfPageModifier RegModifier(BlankPageParam param) => new RegPdfPageModifier(param);
        protected override BlankPdfPageModifier Answer1Modifier(BlankPageParam param) => new Answer1PdfPageModifier(param);
        protected override BlankPdfPageModifier Answer2Sh1Modifier(BlankPageParam param) => new Answer2Sh1PdfPageModifier(param);
        protected override BlankPdfPageModifier Answer2Sh2Modifier(BlankPageParam param) => new Answer2Sh2PdfPageModifier(param);
    }
}
