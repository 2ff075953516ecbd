/*
 * Drives Windows PackageManager to add or remove sparse packages synchronously. Each operation is
 * started asynchronously, and the calling thread blocks on a ManualResetEvent until the Completed
 * callback fires. The final AsyncStatus is then turned into a bool, and every outcome is written
 * to the console. Exceptions are caught and logged, never rethrown, so callers only ever see true
 * or false.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Threading;
using Windows.ApplicationModel;
using Windows.Foundation;
using Windows.Management.Deployment;
using Windows.Foundation.Collections;

namespace PEShellExtension.Msix
{
    public static class PackageHelper
    {
        /// <summary>
        /// Chooses whether RemoveSparsePackage searches packages for all users or only the current
        /// user.
        /// </summary>
        [DllImport("shell32.dll")]
        private static extern bool IsUserAnAdmin();

        /// <summary>
        /// 注册 Sparse Package。
        /// </summary>
        /// <param name="externalLocation">程序文件所在的外部位置。</param>
        /// <param name="packagePath">安装包路径。</param>
        /// <returns>成功返回 true，失败返回 false。</returns>
        public static bool RegisterSparsePackage(string externalLocation, string packagePath)
        {
            bool result = false;
            try
            {
                Console.WriteLine("External Location {0}", externalLocation);
                Console.WriteLine("SparsePackage Location {0}", packagePath);

                PackageManager packageManager = new PackageManager();
                AddPackageOptions options = new AddPackageOptions();
                // The external location is the folder holding the program files that the sparse
                // package points to. Program passes its own base directory here.
                options.ExternalLocationUri = new Uri(externalLocation);

                IAsyncOperationWithProgress<DeploymentResult, DeploymentProgress> deploymentOperation = packageManager.AddPackageByUriAsync(new Uri(packagePath), options);
                // Created unsignaled, so WaitOne below blocks until the Completed handler sets it.
                ManualResetEvent opCompletedEvent = new ManualResetEvent(false);

                // If the operation has already finished when the handler is assigned, WinRT
                // invokes it at once, so the wait cannot miss completion.
                deploymentOperation.Completed = (depProgress, status) => { opCompletedEvent.Set(); };
                Console.WriteLine("Installing package {0}", packagePath);
                Console.WriteLine("Waiting for package registration to complete...");

                // The wait has no timeout, so this thread blocks for as long as deployment runs.
                opCompletedEvent.WaitOne();

                // Only Completed yields true. Canceled, Error and the unexpected Started state
                // leave result false.
                switch (deploymentOperation.Status)
                {
                    case AsyncStatus.Canceled:
                        Console.WriteLine("Package Registration Canceled");
                        break;

                    case AsyncStatus.Completed:
                        result = true;
                        Console.WriteLine("Package Registration succeeded!");
                        break;

                    case AsyncStatus.Error:
                        DeploymentResult deploymentResult = deploymentOperation.GetResults();
                        Console.WriteLine("Installation Error: {0}", deploymentOperation.ErrorCode);
                        Console.WriteLine("Detailed Error Text: {0}", deploymentResult.ErrorText);
                        break;

                    case AsyncStatus.Started:
                        Console.WriteLine("Package Registration Started");
                        break;
                }
            }
            catch (Exception ex)
            {
                // Failures such as a malformed path in new Uri land here and return false.
                Console.WriteLine("Add Package failed, error message: {0}", ex.Message);
                Console.WriteLine("Full Stacktrace: {0}", ex.ToString());
            }
            return result;
        }

        /// <summary>
        /// 注销 Sparse Package。
        /// </summary>
        /// <param name="packageName">Sparse Package 名称。</param>
        public static bool RemoveSparsePackage(string packageName)
        {
            bool result = false;
            try
            {
                PackageManager packageManager = new PackageManager();
                IEnumerable<Windows.ApplicationModel.Package> userPackages;
                // Listing every user's packages with FindPackages needs elevation. A non-admin
                // instead lists only its own, and the empty user SID means the current user.
                if (IsUserAnAdmin())
                {
                    userPackages = packageManager.FindPackages();
                }
                else
                {
                    userPackages = packageManager.FindPackagesForUser("");
                }
                foreach (Windows.ApplicationModel.Package package in userPackages)
                {
                    // The match is exact and case-sensitive on the package name. Every matching
                    // entry is removed, not just the first.
                    if (package.Id.Name == packageName)
                    {
                        // This inner try keeps one failed removal from stopping removal of the
                        // other matches.
                        try
                        {
                            IAsyncOperationWithProgress<DeploymentResult, DeploymentProgress> deploymentOperation = packageManager.RemovePackageAsync(package.Id.FullName);
                            ManualResetEvent opCompletedEvent = new ManualResetEvent(false);

                            deploymentOperation.Completed = (depProgress, status) => { opCompletedEvent.Set(); };
                            Console.WriteLine("Uninstalling package..");

                            opCompletedEvent.WaitOne();

                            switch (deploymentOperation.Status)
                            {
                                case AsyncStatus.Canceled:
                                    Console.WriteLine("Package Uninstall Canceled");
                                    break;

                                case AsyncStatus.Completed:
                                    // Once any match is removed, result stays true even if a later
                                    // match fails. With no match at all, the method returns false.
                                    result = true;
                                    Console.WriteLine("Package Uninstall succeeded!");
                                    break;

                                case AsyncStatus.Error:
                                    DeploymentResult deploymentResult = deploymentOperation.GetResults();
                                    Console.WriteLine("Uninstall Error: {0}", deploymentOperation.ErrorCode);
                                    Console.WriteLine("Detailed Error Text: {0}", deploymentResult.ErrorText);
                                    break;

                                case AsyncStatus.Started:
                                    Console.WriteLine("Package Uninstall Started");
                                    break;
                            }
                        }
                        catch (Exception ex)
                        {
                            Console.WriteLine("Remove Package failed, error message: {0}", ex.Message);
                            Console.WriteLine("Full Stacktrace: {0}", ex.ToString());
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine("Remove Package failed, error message: {0}", ex.Message);
                Console.WriteLine("Full Stacktrace: {0}", ex.ToString());
            }
            return result;
        }
    }
}
