/*
 * Works out which numbers listed in the full package's metadata belong to one computer. It indexes
 * the package's number list by position, then asks the symmetric key container service for a
 * password item, distribution items and reserve items, all built from the current exam's date,
 * region, station, subject and computer position. Distribution blocks are chained, each starting
 * after the one before, while each reserve block starts at its own first number. Blocks whose
 * computer position matches the position from GetExamInfo are turned back into number strings.
 */
namespace Evvetia.Print.Client.Core.Services.EvvetiaManager
{
    using Creator.Package;
    using Evvetia.Crypto.Infrastructure.KeyPassword;
    using Evvetia.Crypto.Infrastructure.KeyPassword.Entities;
    using Extension;
    using Evvetia.Common.AutofacImpl;
    using Evvetia.Entities.Packages;
    using Evvetia.Print.Client.Core.Core.Loggers;
    using Print.Client.Core.Common;
    using Print.Datasource.Data;
    using System;
    using System.Linq;

    public class EvvetiaNumbersPasswordService : IAutoRegystry
    {
        private readonly ISymmetricKeyContainerService _symmetricKeyContainerService;
        private readonly IFullPackageManager _fullPackageManager;

        /// <summary>
        /// Parses a number string to long; any exception during conversion gives 0, so an
        /// unreadable entry compares as 0 in the lookups below.
        /// </summary>
        private Func<string, long> tryConvert = num =>
        {
            try
            {
                return num.To<long>();
            }
            catch (Exception)
            {
                return 0;
            }
        };

        public EvvetiaNumbersPasswordService(ISymmetricKeyContainerService symmetricKeyContainerService, IFullPackageManager fullPackageManager)
        {
            _symmetricKeyContainerService = symmetricKeyContainerService;
            _fullPackageManager = fullPackageManager;
        }

        public string[] GetEvvetiaNumbersFromPassword()
        {
            System.Collections.Generic.Dictionary<System.Int32,System.String> allEvvetiaNumberFromPackage;

            ExamInfo examInfo = Events.GetExamInfo();
            var packageName = _fullPackageManager.GetFullPackage(examInfo);
            var fullPackageMetadata = new PackageCreator().ReadFullPackageMetadata(packageName);

            // Keys are zero-based positions in list order, e.g. ["101","102"] becomes {0:"101",
            // 1:"102"}; null metadata or a null list gives an empty dictionary.
            allEvvetiaNumberFromPackage = (fullPackageMetadata?.EvvetiaNumbers?.Select((item, index) => new { Item = item, Position = index })
                .ToDictionary(x => x.Position, y => y.Item)) ?? new System.Collections.Generic.Dictionary<System.Int32, System.String>();

            // Each tuple pairs a computer position with the dictionary keys assigned to it.
            System.Collections.Generic.List<System.Tuple<System.Int32, System.Collections.Generic.IEnumerable<System.Int32>>> positionBlocks = new System.Collections.Generic.List<System.Tuple<System.Int32, System.Collections.Generic.IEnumerable<System.Int32>>>();

            ExamInfo currentExamInfo = Events.GetCurrentExamInfo();

            DecodedPasswordArgument arg = new DecodedPasswordArgument
            { 
                ExamDate = currentExamInfo.ExamDateDate, 
                RegionCode = currentExamInfo.AuditoriumInfo.RegionCode, 
                StationCode = currentExamInfo.AuditoriumInfo.StationCode, 
                SubjectCode = currentExamInfo.SubjectCode,
                ComputerPosition = currentExamInfo.AuditoriumInfo.PositionNumber 
            };

            DecodedPasswordPassword pswItem = _symmetricKeyContainerService.GetPasswordItem(
                Events.GetSymmetricKeyContainer().KeyPassword,
                arg);

            var keyDist = _symmetricKeyContainerService.GetDistributionItem(
                Events.GetSymmetricKeyContainer().KeyPassword,
                arg);

            var keyReserve = _symmetricKeyContainerService.GetReserveItem(
                Events.GetSymmetricKeyContainer().KeyPassword,
                arg);


            // The check comes after the three service calls, so all three run even when it returns
            // an empty array.
            if (pswItem == null) { return Array.Empty<System.String>(); }

            // Seeds the chain of distribution blocks with the password item's first number.
            System.Int64 nextEvvetiaNumber = pswItem.FirstEvvetiaNumber;

            foreach (var distribution in keyDist)
            {
                // With no matching entry, FirstOrDefault yields a default pair whose key is 0, so
                // the block is counted from the package's first entry.
                var first = allEvvetiaNumberFromPackage.FirstOrDefault(x => tryConvert(x.Value) == nextEvvetiaNumber);
                System.Int32 pos = first.Key;

                // Takes EvvetiaNumbersCount entries starting SkipDelta places after the matched one,
                // e.g. match at 4 with SkipDelta 2 and count 3 gives positions 6, 7, 8.
                var items = allEvvetiaNumberFromPackage.Where(x => x.Key >= pos + distribution.SkipDelta).Take(distribution.EvvetiaNumbersCount).ToArray();

                positionBlocks.Add(
                    new System.Tuple<System.Int32, System.Collections.Generic.IEnumerable<System.Int32>>(distribution.ComputerPosition, items?.Select(z => z.Key)));

                // The next block starts at the number of the first package entry after this
                // block's last one.
                nextEvvetiaNumber = tryConvert(allEvvetiaNumberFromPackage.Where(x => x.Key > items.Last().Key).Take(1).FirstOrDefault().Value);
            }

            foreach (var res in keyReserve)
            {
                // Reserve blocks are not chained; each looks up its own first number, and a
                // missing match again falls back to position 0.
                var first = allEvvetiaNumberFromPackage.FirstOrDefault(x => tryConvert(x.Value) == res.FirstEvvetiaNumber);
                System.Int32 pos = first.Key;

                positionBlocks.Add(
                    new System.Tuple<System.Int32, System.Collections.Generic.IEnumerable<System.Int32>>(
                        res.ComputerPosition, 
                        allEvvetiaNumberFromPackage
                            .Where(x => x.Key >= pos)
                            .Take(res.EvvetiaNumbersCount)
                            .Select(z => z.Key)
                            .ToArray()));
            }

            // Keys map back to their stored strings; order follows the blocks, with distribution
            // blocks ahead of reserve ones.
            return positionBlocks
                .Where(x => x.Item1 == examInfo.AuditoriumInfo.PositionNumber)
                .Select(x => x.Item2.Select(z => allEvvetiaNumberFromPackage[z]))
                .SelectMany(x => x).ToArray();
        }
    }
}
