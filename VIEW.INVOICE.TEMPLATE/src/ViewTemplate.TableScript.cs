/*
 * Builds, as a string, a JavaScript snippet that appends detail rows to the invoice table when it
 * runs in the page. The script reads the leaf header cells of tbDetail and, for each row, loops
 * over their class names, using a switch to choose cell HTML already rendered on the server by
 * ColumnRenderers. Each order entry produces one row. With no orders, the template flag may ask
 * for number_of_row placeholder rows rendered with null data. The rows gather in the page-side tr
 * variable before they are added to the tbody-content-detail element.
 */
using System.Text;
using IXVILIA.LIB.Library;

namespace VIEW.INVOICE.TEMPLATE {
    public partial class ViewTemplate {
        private string BuildTableScript(dynamic _item, dynamic _dataIn, string height) {
            StringBuilder formattedAppend = new StringBuilder();

            formattedAppend.AppendLine("var tr = \"\";");
            formattedAppend.AppendLine("var tbDetail = document.getElementById(\"tbDetail\");");
            // Headers with a colspan above 1 are skipped, so thClasses has one entry per leaf
            // column and the row cells follow the header order.
            formattedAppend.AppendLine("var ths = tbDetail.querySelectorAll('th:not([colspan]), th[colspan=\"1\"]');");
            formattedAppend.AppendLine("var thClasses = [];");
            formattedAppend.AppendLine("for(var i=0;i<ths.length;i++){ thClasses.push(ths[i].className); }");

            int sizeData = 0;

            StringBuilder tr = new StringBuilder();

            // A null or empty order list falls through to the placeholder branch.
            if (_item.order != null && _item.order.Count > 0) {
                foreach (var _data in _item.order) {
                    sizeData++;
                    tr.AppendLine("if(ths.length>0){");
                    tr.AppendLine($"tr += \"<tr class='detail-data font-color-data text-left'>\";");
                    tr.AppendLine("for(var i=0;i<thClasses.length;i++){");
                    tr.AppendLine("var cls = thClasses[i];");
                    tr.AppendLine("switch(cls){");

                    // Each renderer runs here once per order, and its output is embedded as the
                    // case body. Cell order therefore follows the page's headers, not the order of
                    // ColumnRenderers.
                    foreach (var renderer in ColumnRenderers) {
                        tr.AppendLine($"case \"{renderer.Key}\":");
                        tr.AppendLine($"tr += \"{renderer.Value(_data, height)}\";");
                        tr.AppendLine("break;");
                    }

                    // A header class that no renderer handles still gets an empty cell, so the
                    // columns stay aligned.
                    tr.AppendLine("default:");
                    tr.AppendLine("tr += '<td></td>';");
                    tr.AppendLine("break;");
                    tr.AppendLine("}");
                    tr.AppendLine("}");
                    tr.AppendLine("tr += \"</tr>\";");
                    tr.AppendLine("}");
                }

                // This only builds the page-side tr string. Nothing is inserted until the block
                // below runs.
                formattedAppend.Append(tr);

                if (sizeData > 0) {
                    // Appending is skipped if an element with this marker class is already in the
                    // page. Otherwise the rows go after the existing body content instead of
                    // replacing it.
                    formattedAppend.AppendLine($"if(!document.getElementsByClassName('value-8l873098-576d-c322-7843-bdacf97ac100')[0]){{");
                    formattedAppend.AppendLine($"if(document.getElementsByClassName('tbody-content-detail')[0]){{");
                    formattedAppend.AppendLine($"var bodyContent = document.getElementsByClassName('tbody-content-detail')[0].innerHTML + tr;");
                    formattedAppend.AppendLine($"document.getElementsByClassName('tbody-content-detail')[0].innerHTML = bodyContent;");
                    formattedAppend.AppendLine("}");
                    formattedAppend.AppendLine("}");
                }
            } else {
                // For example, a true flag with number_of_row of 3 emits three placeholder rows. A
                // false flag emits only the preamble.
                if (NumberUtils._attemptConvertBool(_dataIn.data.template.is_view_template)) {
                    int sizeDataCard = NumberUtils._attemptConvertInt(_dataIn.data.template.number_of_row);

                    // The template table is shown before the placeholder rows are added.
                    formattedAppend.AppendLine($"if(document.getElementsByClassName('template-table')[0])");
                    formattedAppend.AppendLine($"document.getElementsByClassName('template-table')[0].style.display = 'block';");
                    for (int i = 0; i < sizeDataCard; i++) {
                        formattedAppend.AppendLine("if(ths.length>0){");
                        formattedAppend.AppendLine($"tr += \"<tr class='detail-data font-color-data text-left'>\";");
                        formattedAppend.AppendLine("for(var i=0;i<thClasses.length;i++){");
                        formattedAppend.AppendLine("var cls = thClasses[i];");
                        formattedAppend.AppendLine("switch(cls){");

                        foreach (var renderer in ColumnRenderers) {
                            formattedAppend.AppendLine($"case \"{renderer.Key}\":");
                            // A null first argument asks each renderer for its empty placeholder
                            // cell.
                            formattedAppend.AppendLine($"tr += \"{renderer.Value(null, height)}\";");
                            formattedAppend.AppendLine("break;");
                        }

                        formattedAppend.AppendLine("default:");
                        formattedAppend.AppendLine("tr += \"<td></td>\";");
                        formattedAppend.AppendLine("break;");
                        formattedAppend.AppendLine("}");
                        formattedAppend.AppendLine("}");
                        formattedAppend.AppendLine("tr += \"</tr>\";");
                        formattedAppend.AppendLine("}");
                    }

                    // Unlike the order branch, this append has no marker check.
                    formattedAppend.AppendLine("if(document.getElementsByClassName('tbody-content-detail')[0]){");
                    formattedAppend.AppendLine("var bodyContent = document.getElementsByClassName('tbody-content-detail')[0].innerHTML + tr;");
                    formattedAppend.AppendLine("document.getElementsByClassName('tbody-content-detail')[0].innerHTML = bodyContent;");
                    formattedAppend.AppendLine("}");
                }
            }

            return formattedAppend.ToString();
        }
    }
}
