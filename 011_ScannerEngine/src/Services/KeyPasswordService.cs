/*
 * Stores key passwords per exam date through the scan database wrapper. Passwords are saved
 * upper-cased and checked upper-cased, so matching ignores letter case, and one date may hold
 * several passwords.
 */
using AutoMapper;
using Scanner.Core.Entities;
using Scanner.Engine.Data;
using Scanner.Engine.Dto;
using System;
using System.Threading.Tasks;
using System.Data.Entity;
using System.Linq;
using Evvetia.Common.Infrastructure;

namespace Scanner.Engine.Services
{
    public class KeyPasswordService
    {
        private readonly ILogger _logger;
        private readonly ScanDbWrapper _scanDb;
        private readonly IMapper _mapper;

        public KeyPasswordService(ILogger logger, ScanDbWrapper scanDb, IMapper mapper)
        {
            _logger = logger;
            _scanDb = scanDb;
            _mapper = mapper;
        }


        public async Task<KeyPasswordDto[]> GetPasswords(DateTime examDate)
        {
            // Matches ExamDate exactly, including the time part, and maps all matching rows to
            // DTOs.
            var keys = await _scanDb.ExecuteAsync(async t => await t.KeyPassword.Where(x => x.ExamDate == examDate).ToArrayAsync());

            return _mapper.Map<KeyPasswordDto[]>(keys);
        }


        public async Task SetPassword(DateTime examDate, string password)
        {
            await _scanDb.ExecuteAsync(async t =>
            {
                // Each call adds a new row without looking for an existing password for that date.
                // The password must not be null because ToUpper is called on it.
                t.KeyPassword.Add(new KeyPassword
                {
                    CreateDate = DateTime.Now,
                    ExamDate = examDate,
                    Pass = password.ToUpper()
                });
                await t.SaveChangesAsync();
            });
        }

        public async Task Delete(int objId)
        {
            await _scanDb.ExecuteAsync(async t =>
            {
                var entity = await t.KeyPassword.FindAsync(objId);
                // An unknown id is ignored and nothing is saved.
                if (entity != null)
                {
                    t.KeyPassword.Remove(entity);
                    await t.SaveChangesAsync();
                }
            });
        }


        public async Task<bool> HasPassword(DateTime examDate, string password)
        {
            // The input is upper-cased the same way SetPassword stores it.
            return await _scanDb.ExecuteAsync(async t => await t.KeyPassword.AnyAsync(x => x.ExamDate == examDate && x.Pass == password.ToUpper()));
        }
    }
}
