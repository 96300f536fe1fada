namespace TeldaLio.Navigation
{
    using System;

    /// <summary>
    /// One history entry: the shown page, its own navigator with nested history, and the page kind
    /// and object that DeleteFromHistory matches against.
    /// </summary>
    public class NavigationHistoryItem : IDisposable
    {
        #region Навигация

        #region Поля

        /// <summary>
        ///     Признак того, что ресурсы уже освобождены вызовом Dispose()
        /// </summary>
        private bool _disposed;

        #endregion

        #region Свойства

        public IHistoryObject HistoryObject { get; set; }
        public bool KeepInHistory { get; set; }
        public Navigator HistoryObjectNavigator { get; set; }

        public NavigationFactory.PageType PageType { get; set; }
        public object[] Params { get; set; }
        public object ObjectOrId { get; set; }

        public Func<object, bool> NavigationCondition { get; set; }
        public bool SkipNavigationCondition { get; set; }

        #endregion

        /// <summary>
        ///     Удаляет объекты, при этом объекты, которые нужно сохранить в истории, делает неактивными
        /// </summary>
        public void DeactivateOrRemoveObjects()
        {
            if (HistoryObject != null)
            {
                // Nested items are handled before this page itself.
                foreach (NavigationHistoryItem item in HistoryObject.Navigator.HistoryList)
                {
                    item.DeactivateOrRemoveObjects();
                }

                // Kept pages stay alive but inactive; others are disposed, while the navigator
                // reference stays for a later RemoveObjects.
                if (KeepInHistory)
                {
                    HistoryObject.Deactivate();
                }
                else
                {
                    (HistoryObject as IDisposable)?.Dispose();
                    HistoryObject = null;

                    if (HistoryObjectNavigator != null)
                    {
                        HistoryObjectNavigator.SetParentHistorySupportViewModel(null);
                    }
                }
            }
        }

        /// <summary>
        ///     Удаляет объекты
        /// </summary>
        public void RemoveObjects()
        {
            // Falls back to the stored navigator when the page is already gone, as after
            // DeactivateOrRemoveObjects, so the nested history is still released.
            Navigator navigator = HistoryObject == null ? HistoryObjectNavigator : HistoryObject.Navigator;
            if (navigator != null)
            {
                foreach (NavigationHistoryItem item in navigator.HistoryList)
                {
                    item.RemoveObjects();
                }
            }

            if (HistoryObject != null)
            {
                (HistoryObject as IDisposable)?.Dispose();
                if (navigator != null)
                {
                    navigator.SetParentHistorySupportViewModel(null);
                }

                HistoryObjectNavigator = null;
                // Cleared before HistoryObject, while the page is still reachable.
                HistoryObject.Navigator = null;
                HistoryObject = null;
            }
        }

        /// <summary>
        ///     Временно деактивирует навигацию на странице для последующей ее активации
        /// </summary>
        public void TemporaryDeactivate()
        {
            if (HistoryObject != null)
            {
                foreach (NavigationHistoryItem item in HistoryObject.Navigator.HistoryList)
                {
                    item.TemporaryDeactivate();
                }

                // Ignores KeepInHistory and releases nothing, so TemporaryActivate can restore the
                // same pages.
                HistoryObject.Deactivate();
            }
        }

        /// <summary>
        ///     Временно активирует навигацию на странице после того, как она была временно деактивирована TemporaryDeactivate()
        /// </summary>
        public void TemporaryActivate()
        {
            if (HistoryObject != null)
            {
                foreach (NavigationHistoryItem item in HistoryObject.Navigator.HistoryList)
                {
                    item.TemporaryActivate();
                }

                HistoryObject.Activate();
            }
        }

        /// <summary>
        ///     Удаляет элемент истории
        /// </summary>
        /// <param name="pageType">Тип страницы, который должен быть удален из истории</param>
        /// <param name="objectOrId">ObjectOrId страницы, которая должна быть удалена из истории</param>
        /// <returns>Был ли найден искомый объект</returns>
        public bool DeleteFromHistory(NavigationFactory.PageType pageType, object objectOrId)
        {
            // A null key matches nothing, and the nested history is not searched.
            if (objectOrId == null)
            {
                return false;
            }

            Navigator navigator = HistoryObject == null ? HistoryObjectNavigator : HistoryObject.Navigator;

            if (navigator != null)
            {
                // The nested history is cleaned first, whether or not this item matches.
                navigator.DeleteFromHistoryDown(pageType, objectOrId);
            }

            // Requires the same runtime type, so a boxed 5 as int never matches 5 as long; the
            // reference check skips Equals for the same instance.
            if (PageType == pageType && ObjectOrId != null && ObjectOrId.GetType() == objectOrId.GetType() &&
                (objectOrId == ObjectOrId || objectOrId.Equals(ObjectOrId)))
            {
                RemoveObjects();
                // True only when this item itself matched; matches removed from the nested history
                // are not reported.
                return true;
            }

            return false;
        }

        #endregion

        #region Конструктор и деструктор

        /// <summary>
        ///     Деструктор
        /// </summary>
        ~NavigationHistoryItem()
        {
            Dispose(false);
        }

        /// <summary>
        ///     Освобождает все используемые ресурсы.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            // Repeated calls do nothing.
            if (_disposed)
            {
                return;
            }

            // The page is touched only from Dispose(), never from the finalizer.
            if (disposing)
            {
                (HistoryObject as IDisposable)?.Dispose();
            }

            _disposed = true;
        }

        /// <summary>
        ///     Устанавливает объект или идентификатор элемента истории
        /// </summary>
        public NavigationHistoryItem(object objectOrId)
        {
            ObjectOrId = objectOrId;
        }

        /// <summary>
        ///     Этот код добавлен для правильной реализации шаблона высвобождаемых классов.
        /// </summary>
        public void Dispose()
        {
            // НЕ ИЗМЕНЯЙТЕ этот код. Разместите код очистки
            // в методе Dispose(bool disposing).
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        #endregion
    }
}
