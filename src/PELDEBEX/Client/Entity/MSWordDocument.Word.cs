using PELDEBEX.Utils.Common;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Microsoft.Office.Interop.Word;
using PELDEBEX.Library.ClientLibrary;
using PELDEBEX.ServerCluster.Common;

namespace PELDEBEX.Client.Entity;

public partial class MSWordDocument
{
    /// <summary>
    /// Opens the template in Word, gives each merge field the list knows its value (empty where there is none),
    /// saves the letter as a new file in the temp folder and closes Word; returns the new file's path.
    /// </summary>
    private string PopulateAndSaveAndDisposeMSWord(MSWordTemplateLong templateLong, Dictionary<Guid, string> values)
    {
        // On failure Word is quit and the exception rethrown; on success Close saves, quits Word,
        // releases it and queues the new file.
        _objWordApp = new ApplicationClass();
        try
        {
            _objWordDoc = _objWordApp.Documents.Open(templateLong.TempLoc);
            foreach (Field field in _objWordDoc.Fields)
            {
                var fieldName = GetFieldName(field.Code.Text);
                // Fields that are not merge fields give an empty name, which matches nothing, so
                // they and unknown merge fields keep their text.
                var mSWordField = _msWordFields.FirstOrDefault(m => fieldName.Length > 0 && StringUtils.EqualsInvariant(m.FieldName, fieldName));
                if (mSWordField == null) continue;
                field.Result.Text = values.TryGetValue(mSWordField.Id, out var value) && value != null ? value : string.Empty;
            }

            var fileName = $"{Path.GetFileNameWithoutExtension(templateLong.TempLoc)} {_entityItem.Name} {DateTime.Now:yyyyMMdd-HHmmss-fff}.docx";
            // Characters not allowed in file names are dropped, so an entity named "A/B" gives
            // "AB".
            _tempStoreMSWordfile = Path.Combine(Path.GetTempPath(), string.Concat(fileName.Split(Path.GetInvalidFileNameChars())));
            _objWordDoc.SaveAs2(_tempStoreMSWordfile);
        }
        catch
        {
            _objWordApp.Application.Quit();
            throw;
        }
        Close();
        return _tempStoreMSWordfile;
    }
}
